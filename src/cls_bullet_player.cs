/*
 * Launches a player bullet from a cat or the combo button at an enemy, or straight ahead. The
 * spawner sets _parent right after Instantiate, and Start parents the bullet to it. Start then
 * sets damage and speed by kind, boosted when the parent cat is super, and plays a hidden launch
 * tween for two kinds. It then calls Rotation to choose a velocity and detaches from the parent
 * one second later. Update reapplies that velocity every frame.
 */
using UnityEngine;
using System.Collections;

public class cls_bullet_player : MonoBehaviour {
	public bullet_player _bullet ;
	public GameObject _parent ;
	public cls_list_boss_trl _list_boss ;
	private bool _move ;
	private float _speed = 1 ;
	private Vector3 _target ;
	private float _angle ;
	public float _damage ;
	private Vector3 _velocity ;
	public bool _delay ;
	private bool super ;
	private float plus = 1;
	public float damage_plus = 1 ;
	// Use this for initialization

	void Awake () 
	{
		// Found in Awake so the list is ready before Start calls Rotation.
		_list_boss = FindObjectOfType<cls_list_boss_trl>();
	}

	IEnumerator Start () 
	{
		transform.parent = _parent.transform ;
		if ( _parent.GetComponent<cls_cat_ctrl>()) 
		super =_parent.GetComponent<cls_cat_ctrl>()._super ;
		// Super doubles the velocity factor and scales damage by 1.5, so bullet1 goes from 10 to
		// 15 and bullet3 from 5 to 7.5.
		if ( super )
		{
			plus = 2 ; 
			damage_plus = 1.5f;
		}
		// Caps every bullet's life at 4 seconds, whatever its kind.
		Destroy(gameObject , 4 );
		switch( _bullet )
		{
			case bullet_player.bullet1 :
				_damage = 10 * damage_plus ; 
				_speed = 3 ;
				// The visible child stays hidden while the bullet slides 0.2 right over 0.2 s, and
				// Rotation only runs after that wait.
				transform.GetChild(0).localScale = Vector3.zero ;
				TweenPosition _tween_pos = gameObject.AddComponent<TweenPosition>();
				_tween_pos.from = transform.localPosition ;
				_tween_pos.to = transform.localPosition + new Vector3(0.2f , 0);
				_tween_pos.duration = 0.2f ;
				yield return new WaitForSeconds(0.2f);
				transform.GetChild(0).localScale = Vector3.one ;
				break;
			case bullet_player.bullet2 :
				_damage = 15 * damage_plus ; 
				_speed = 3 ;
				transform.GetChild(0).localScale = Vector3.zero ;
				TweenPosition _tween_pos2 = gameObject.AddComponent<TweenPosition>();
				// bullet2 slides downward from -0.2 to -0.5 local y over 0.8 s before it is shown
				// and launched.
				_tween_pos2.from = transform.localPosition + new Vector3(0 , - 0.2f);
				_tween_pos2.to = transform.localPosition + Vector3.up * - 0.5f;
				_tween_pos2.duration = 0.8f ;
				yield return new WaitForSeconds(0.8f);
				transform.GetChild(0).localScale = Vector3.one ;
				break;
			case bullet_player.bullet3 :
				_damage =5 * damage_plus; 
				_speed = 5 ;
				break;
			case bullet_player.bullet_ship :
				// The ship bullet's damage and speed ignore the super bonuses.
				_damage =60; 
				_speed = 5 ;
				break;
				
		}
		Rotation();
		// The bullet stays a child of its parent for one more second after launch, then becomes a
		// root object.
		yield return new WaitForSeconds(1);
		transform.parent = null ;
	}

	private void Rotation()
	{
		if ( _bullet == bullet_player.bullet_ship )
		{
			// Speed is 1.5 × 5 = 7.5 to the right. Only Update applies it, because _move is set
			// here.
			_velocity = Vector3.right *1.5f *_speed;
			_move = true ;
		}else{
			if ( _list_boss._list_boss_enable.Count >= 1 )
			{
				// Int Random.Range excludes the maximum, so the index falls in [0, Count).
				int _boss_enable_random = Random.Range(0 , Mathf.Max(0 , _list_boss._list_boss_enable.Count)) ;
				// A destroyed entry tests false, and the bullet then aims at (4,0).
				if ( _list_boss._list_boss_enable[_boss_enable_random]  )
					_target = _list_boss._list_boss_enable[_boss_enable_random].transform.position ;
				else 
					_target = new Vector3( 4 , 0 );
				Vector3 dist =  _target - transform.position;
				dist.z = 0;
				dist.Normalize();
				// The bullet is turned to face its direction; a target straight above gives 90
				// degrees.
				_angle = Mathf.Atan2( dist.y , dist.x ) * Mathf.Rad2Deg ;
				transform.rotation = Quaternion.Euler(Vector3.forward * _angle);
				// For example, an ordinary bullet1 moves at 2 × 3 = 6, and a super one at 12.
				_velocity = Vector3.Normalize(dist) * 2 * _speed * plus ;

			}else{
				// With no targets listed, the bullet flies right at the same speed.
				_velocity = Vector3.right * 2 * _speed * plus;
			}
			rigidbody2D.velocity = _velocity ;
			_move = true ;
		}
	}


	// Update is called once per frame
	void Update () 
	{
		if ( _bullet != bullet_player.bullet_ship )
		{
			// Ship bullets are exempt from this edge check and end only by the 4 s timer or a hit.
			if ( transform.position.x > 4 )
				Destroy(gameObject);
		}

		// Reapplying the stored velocity every frame overrides any change from collisions or other
		// forces.
		if ( _move  )
			rigidbody2D.velocity = _velocity ;
	}
	public void OnCollisionEnter2D( Collision2D coll )
	{
		// The bullet vanishes at once but keeps moving for the second before it is destroyed.
		transform.localScale = Vector3.zero ;
		Destroy( gameObject, 1 );
	}
}
