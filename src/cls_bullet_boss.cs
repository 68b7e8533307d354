/*
 * Aims an enemy bullet once at the ship and sends it flying straight. Awake sets damage from the
 * bullet_boss kind. Start aims at the ship, and the bullet dies past x < -4 or on any collision,
 * leaving a short effect.
 */
using UnityEngine;

public class cls_bullet_boss : MonoBehaviour {
	public bullet_boss _bullet ;
	private float _speed = 1 ;
	private Vector3 _target ;
	private float _angle ;
	public float _damage ;
	public bool _delay ;
	private cls_singleton_game _singleton ;

	void Awake () 
	{
		_singleton = FindObjectOfType<cls_singleton_game>();
		// Any kind not listed keeps the damage set in the inspector.
		switch( _bullet )
		{
			case bullet_boss.bullet1 :
				_damage = 10 ; 
				break;
			case bullet_boss.bullet2 :
								_damage = 15 ; 
				break;
			case bullet_boss.bullet_super1 :
				_damage = 50 ; 
				break;
			case bullet_boss.bullet_super2 :
				_damage = 60 ; 
				break;
			case bullet_boss.bullet_super3 :
				_damage = 70 ; 
				break;
		}
	}

	void Start () 
	{
		Rotation();
	}

	private void Rotation()
	{
		// With no ship present, the bullet removes itself at once.
		if ( !GameObject.FindWithTag("ship") )
			Destroy(gameObject);
		else
		{
			_target = GameObject.FindWithTag("ship").transform.position ;
			Vector3 dist =  _target - transform.position;
			dist.z = 0;
			dist.Normalize();
			// The speed is 3 units per second. For example, a bullet at (3,4) aiming at the ship
			// at (0,0) gets velocity (-1.8,-2.4).
			rigidbody2D.velocity = Vector3.Normalize(dist) * 3 * _speed  ;
		}
	}

	void OnCollisionEnter2D( Collision2D coll )
	{
		// Destroy is deferred to the end of the frame, so the effect below still spawns at the
		// contact point.
		Destroy( gameObject );
		GameObject _effect = Instantiate( _singleton._go_effect_no , coll.contacts[0].point , Quaternion.identity ) as GameObject ;
			_effect.transform.localScale = Vector3.one * 0.4f;
			Destroy( _effect , 0.5f );
	}
	void Update () 
	{
		if ( _singleton._state_game != State_Game.play )
			GetComponent<CircleCollider2D>().enabled = false;
		else 
			GetComponent<CircleCollider2D>().enabled = true;
		if ( transform.position.x < -4 )
			Destroy(gameObject);
	}

}
