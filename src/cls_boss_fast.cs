/*
 * Moves a short-lived enemy along a Bézier path, then removes it when it hits something or its
 * timer runs out. Start finds the boss list and the game object, shifts the path's control points
 * at random, places the last point at the ship, and schedules this enemy and its path for
 * destruction. Update advances a local clock, places the enemy at that point on the curve, and
 * switches the collider with the game state. It also adds the enemy to the shared target list once
 * it crosses x < 4. A collision shows an effect, damages the ship if it was hit, and removes the
 * enemy from the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class cls_boss_fast : MonoBehaviour {
	public GameObject _go_bezier ;
	public List<GameObject> _controls ;
	public int _coin = 10;
	public float _time_life = 1.5f;
	/// <summary>
	/// Becomes true the first time the enemy is left of x = 4, so the enemy is registered as a
	/// target only once.
	/// </summary>
	private bool _enable ;
	private cls_list_boss_trl _cls_list_boss ;
	private cls_singleton_game _singleton ;
	/// <summary>
	/// Looked up through the interface type, so GetPositionAtTime works with any component on the
	/// path object that implements it.
	/// </summary>
	private IBezierCurveManager bezierCurveManager;
	public float _damage ;
	void Start () {
		_cls_list_boss = FindObjectOfType<cls_list_boss_trl>();
		_singleton = FindObjectOfType<cls_singleton_game>();
		bezierCurveManager = _go_bezier.GetComponent(typeof( IBezierCurveManager)) as IBezierCurveManager;
		// The loop time is set on this enemy's own path, so the ride lasts its whole life.
		_go_bezier.GetComponent<BezierCurveManager>().SecondsForFullLoop = _time_life;
		Destroy(gameObject, _time_life);
		// As after a collision, the path object goes 2 seconds after the enemy.
		Destroy(_go_bezier, _time_life + 2);
		// Each child of the path object is a control point and goes into _controls. With 4
		// children, indices 1 and 2 are shifted randomly, index 0 moves only vertically and index
		// 3 is placed at the ship. With 1 child, index 0 is both first and last, so its vertical
		// shift is overwritten by the ship position.
		for ( int i = 0 ; i < _go_bezier.transform.childCount ; i ++ )
		{						
			Transform _child = _go_bezier.transform.GetChild(i);
			_controls.Add( _child.gameObject );
			if ( i !=0 && i != _go_bezier.transform.childCount-1 )
			{				
				// The point moves by up to ±0.8 in x and ±0.5 in y, and its own first child moves
				// by up to ±1 on both axes.
				_child.position += new Vector3( Random.Range( -0.8f , 0.8f ) , Random.Range(-0.5f , 0.5f ));
				_child.GetChild(0).position += new Vector3( Random.Range( -1.0f , 1.0f ) , Random.Range(-1.0f , 1.0f ));
			}
			if ( i ==0 )
				_child.position += new Vector3( 0,  Random.Range(-2.0f , 2.0f ));
			// The end point lands on the ship's current position, raised by -0.1 to 0.5 in y.
			if ( i ==_go_bezier.transform.childCount-1 )
				_child.position = GameObject.FindWithTag("ship").transform.position +new Vector3(0,Random.Range(-0.1f , 0.5f));
		}
	}
	
	/// <summary>
	/// Accumulates scaled time from the first Update, so movement along the curve stops whenever
	/// Time.timeScale is 0.
	/// </summary>
	private float time ;
	void Update () 
	{
		// Outside the play state the collider is off, so no hits are registered.
		if ( _singleton._state_game != State_Game.play )
			GetComponent<CircleCollider2D>().enabled = false;
		else
			GetComponent<CircleCollider2D>().enabled = true;
		time += Time.deltaTime;
		transform.position = bezierCurveManager.GetPositionAtTime( time);
		if ( !_enable )
		{
			if ( transform.position.x < 4 )
			{
				_enable = true ;
				// The Contains check keeps the entry unique, because bullets pick their targets
				// from this list.
				if ( !_cls_list_boss._list_boss_enable.Contains( gameObject ) )
					_cls_list_boss._list_boss_enable.Add(gameObject );
			}
		}
	}

	public void OnCollisionEnter2D( Collision2D coll )
	{
		switch( coll.gameObject.tag )
		{
		// A "safe" hit only shows a small effect for half a second.
		case "safe":
			GameObject _effect = Instantiate( _singleton._go_effect_no , coll.contacts[0].point , Quaternion.identity ) as GameObject ;
			_effect.transform.localScale = Vector3.one * 0.3f;
			Destroy( _effect , 0.5f );
			break;
		case "ship":
			_effect = Instantiate( _singleton._go_effect_smoke , coll.contacts[0].point , Quaternion.identity ) as GameObject ;
			_effect.transform.localScale = Vector3.one * 0.8f;
			Destroy( _effect , 0.9f );
			cls_ship_ctrl _cls_ship = coll.gameObject.GetComponent<cls_ship_ctrl>() ;
			// Damage applies only while health is above zero, so one hit can take health below
			// zero. For example, 5 health and 10 damage leaves -5.
			if ( _cls_ship.health > 0 )
			_cls_ship.health -= _damage;
			break;
		}
		// The entry is removed before Destroy; OnDestroy removes it again, which List.Remove
		// simply ignores when the item is absent.
		if ( _cls_list_boss._list_boss_enable.Contains( gameObject ) )
			_cls_list_boss._list_boss_enable.Remove( gameObject );
		Destroy( gameObject );
		// The path may already be gone through its own timer; Unity's bool check on the object
		// skips the call in that case.
		if ( _go_bezier)
			Destroy( _go_bezier , 2);
	}

	/// <summary>
	/// An enemy that ends by its life timer leaves the target list too.
	/// </summary>
	void OnDestroy()
	{
		// The bool check skips removal when the list object was never found or has already been
		// destroyed.
		if ( _cls_list_boss )
			_cls_list_boss._list_boss_enable.Remove( gameObject );
	}

}
