/*
 * Runs a repair cat that heals the ship while its own health drains. Update sets the super bonus,
 * raises the animator's repair flag whenever the ship is below full health, and drains health.
 * When health runs out, it ends super on all listed cats and is destroyed. Repair adds _repair
 * plus the bonus to the ship during play, clamps it at full and clears the flag. Audio_Repair
 * plays the attached sound.
 */
using UnityEngine;

public class cls_cat_repair_ctrl : MonoBehaviour {
	private GameObject _go_health;
	public float _health;
	public float _full_health ;
	public float _repair ;
	public float _plus ;
	private cls_ship_ctrl _cls_ship ;
	private Animator _animator ;
	private bool _state_repair ;
	private cls_singleton_game _singleton ;
	public bool _super;
	public float _health_plus = 1 ;
	void Start () 
	{
		_cls_ship = FindObjectOfType<cls_ship_ctrl>();
		_singleton = FindObjectOfType<cls_singleton_game>();
		_animator = GetComponent<Animator>();
		_animator.SetBool("repair", _state_repair );
		_health = _full_health ;
	}
	void Update () 
	{
		if ( _super )
		{
			// Super adds half of _repair to each heal and drains this cat's health 1.5 times as
			// fast.
			_plus = _repair / 2 ;
			_health_plus = 1.5f ;
		}
		else
		{
			_plus = 0 ;
			_health_plus = 1 ;
		}
		// _state_repair is set and cleared within one frame. It only pushes true into the
		// animator; Repair is the only method that sets the animator flag false.
		if ( _cls_ship.health < _cls_ship.full_health && !_state_repair )
		{
			_state_repair = true ;
		}
		if ( _state_repair )
		{
			_animator.SetBool("repair", _state_repair );
			_state_repair = false ;
		}
		if ( _health > 0 )
		{
			_health -= Time.deltaTime * _health_plus;
			transform.GetComponentInChildren<cls_state_ctrl>().percent = _health /_full_health*100;
		}
		else
		{
			if ( _super )
			{
				foreach( GameObject _go in _singleton._list_cat_enable)
				{
					// The cat list holds both shooting and repair cats, so each one is checked for
					// its kind.
					if ( _go.GetComponent<cls_cat_ctrl>() )
						_go.GetComponent<cls_cat_ctrl>()._super = false;
					else
						_go.GetComponent<cls_cat_repair_ctrl>()._super = false;
					_go.transform.localScale = Vector3.one;
				}
			}
			if ( _singleton._list_cat_enable.Contains( gameObject ))
				_singleton._list_cat_enable.Remove( gameObject );
			Destroy( gameObject );
		}
	}

	public void Repair()
	{
		if ( _singleton._state_game != State_Game.play )
			return ;
		if ( _cls_ship.health < _cls_ship.full_health )
		{
			if ( !_animator.GetBool("repair"))
			{
				_animator.SetBool("repair", true );
			}
			// For example, with _repair 10 in super the ship gains 15: 95 of 100 goes to 110,
			// which the next block clamps to 100.
			FindObjectOfType<cls_ship_ctrl>().health += _repair + _plus ;
		}
		if ( _cls_ship.health >= _cls_ship.full_health )
		{	
			_cls_ship.health = _cls_ship.full_health ;
		_animator.SetBool("repair", false );
		}
	}

	public void Audio_Repair()
	{
		audio.Play();
	}
}
