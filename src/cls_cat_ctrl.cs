/*
 * Runs a shooting cat whose health drains over time and with each shot. Start fills health, and a
 * cat3 then repeats Shoot every 0.5 s; other kinds trigger their attack animation if targets
 * exist. Update drains health, faster when super or when time scale is above 1, and sends the
 * percentage to a child display. When health runs out, it ends super on all listed cats, leaves
 * the game's cat list and is destroyed.
 */
using UnityEngine;

public class cls_cat_ctrl : MonoBehaviour {
	public GameObject _go_bullet ;
	public float _health ;
	public float _full_health ;
	public cats _cats ;
	public state_cat _state_cat ;
	public Vector3 _pos_init ;
	private cls_list_boss_trl _list_boss ;
	private cls_singleton_game _singleton ;
	private float _time_shoot = 0.7f;
	public bool _super ;
	public float _health_plus = 1 ;

	void Start () 
	{
		_list_boss = FindObjectOfType<cls_list_boss_trl>();
		_singleton = FindObjectOfType<cls_singleton_game>();
		_health = _full_health ;
		if ( _cats == cats.cat3 )
		{
			// Only cat3 fires on a timer here; other kinds only get their attack animation.
			InvokeRepeating("Shoot" , 0.5f , 0.5f );
		}else{
			if ( _list_boss._list_boss_enable.Count > 0 )
				Attack();
		}
		_pos_init = gameObject.transform.position ;
	}
	
	void Update () {
		if ( _super )
			_health_plus = 1.5f ;
		else
			_health_plus = 1 ;
		if ( _health > 0 )
		{
			// The time-scale term is added per frame, not per second. At time scale 2 it adds 0.25
			// each frame on top of deltaTime, and super multiplies the sum by 1.5; at scale 1 or
			// below it adds nothing.
			_health -= ( Time.deltaTime + Mathf.Clamp01( _singleton._time_scale - 1)/ 4) * _health_plus ;
			transform.GetComponentInChildren<cls_state_ctrl>().percent = _health /_full_health *100;
		}
		else
		{
			if ( _super )
			{
				// When a super cat dies, super ends for every listed cat and their scale returns
				// to 1.
				foreach( GameObject _go in _singleton._list_cat_enable)
				{
					_go.GetComponent<cls_cat_ctrl>()._super = false;
					_go.transform.localScale = Vector3.one;
				}
			}
			if ( _singleton._list_cat_enable.Contains( gameObject ))
				_singleton._list_cat_enable.Remove( gameObject );
			Destroy( gameObject );
		}
	}

	public void Shoot()
	{
		// No bullets are fired outside the play state.
		if ( _singleton._state_game != State_Game.play )
			return ;
		if ( _list_boss._list_boss_enable.Count > 0 )
		{
			if ( _cats != cats.cat3 )
			{
				GameObject _bullet = Instantiate( _go_bullet  , transform.position -  Vector3.up *0.2f  ,
				                                 Quaternion.identity)as GameObject;
				_bullet.GetComponent<cls_bullet_player>()._parent = this.gameObject ;
				// Each shot costs 0.5 health; a cat3 shot costs 0.4 and leaves from its "taysung"
				// child with a small recoil spin.
				_health -= 0.5f;
			}else{
				Transform _tran = transform.FindChild("taysung");
				GameObject _bullet = Instantiate( _go_bullet  , _tran.position +  Vector3.right *0.6f  ,
				                                  Quaternion.identity)as GameObject;
				_bullet.GetComponent<cls_bullet_player>()._parent = this.gameObject ;
				iTween.RotateFrom(_tran.gameObject , Vector3.forward *8 , 0.3f);
				_health -= 0.4f;
			}
		}else{
			// With no targets, cat1 and cat2 return to idle; other kinds do nothing.
			Idle();
		}
	}

	private void Idle()
	{
		switch( _cats )
		{
			case cats.cat1 :
			case cats.cat2 :
			GetComponent<Animator>().SetTrigger("idle");
				break;
		}
	}

	private void Attack()
	{
		switch( _cats )
		{
			case cats.cat1 :
			case cats.cat2 :
				GetComponent<Animator>().SetTrigger("attack");
				break;
		}
	}
}
