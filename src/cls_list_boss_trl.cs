/*
 * Spawns enemy waves and holds the shared list of targetable enemies that bullets aim at.
 * Instance_Boss, repeated from Awake, steps through a four-stage cycle. The stages are ten normal
 * enemies then a warning and a burst of fast path enemies, fifteen more normal enemies, one large
 * enemy, and a reset. Spawning pauses at the end of a stage until Update finds no "boss" or
 * "superboss" objects. Update also lets the background move when no superboss exists, and calls
 * Cat_Attack when the target list turns non-empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cls_list_boss_trl : MonoBehaviour {
	public List<GameObject> _list_bullet_boss ;
	public List<GameObject> _list_boss ;
	public List<GameObject> _list_boss_enable ;
	public GameObject _go_bezier ;
	public int _count_boss ;
	public int _stage_boss ;
	public int _count_round ;
	public bool _state_instance_boss ;
	public bool _cat_attack ;
	private cls_singleton_game _singleton ;

	void Awake () 
	{
		_state_instance_boss = true ;
		// Int Random.Range excludes the maximum, so the first call comes after 3 s and the repeat
		// interval is 1 or 2 s, fixed at this call.
		InvokeRepeating("Instance_Boss" , Random.Range( 3 , 4 ) , Random.Range(1 , 3 ) );
		_singleton = FindObjectOfType<cls_singleton_game>();
	}

	private void Instance_Boss()
	{
		if ( !_state_instance_boss )
			return;
		// Spawning stops within 3 of the target distance; for example, target 100 at km 97 spawns
		// nothing.
		if ( _singleton._target - _singleton._km <= 3 )
			return ;

		switch ( _stage_boss % 4  )
		{
			case 0 :
				if ( _count_boss < 10 )
				{
					Instantiate( _list_boss[0] ) ;
					_count_boss ++ ;
				}else if ( _count_boss == 10 )
				{
					StartCoroutine(_singleton.SetMessage(Color.red , "Warning" , 0.0f ,1.5f));
					StartCoroutine(_Instance_Boss_Delay(1.5f));
					_stage_boss ++ ;
					_count_boss = 0 ;
					// Spawning pauses until Update sees the field clear of boss and superboss
					// objects.
					_state_instance_boss = false ;
				}
				break;
			case 1 :
			if ( _count_boss < 15 )
			{
				Instantiate( _list_boss[0] ) ;
				_count_boss ++ ;
			}else if ( _count_boss == 15 )
			{
				_stage_boss ++ ;
				_count_boss = 0 ;
				_state_instance_boss = false ;
			}
			break;
			case 2 :
			if ( _count_boss < 1 )
			{
				// Stage 2 spawns entry 3 once, so _list_boss needs at least four entries.
				Instantiate( _list_boss[3] ) ;
				_state_instance_boss = false ;
				_count_boss ++ ;
			}else if ( _count_boss == 1 )
			{
				_stage_boss ++ ;
				_count_boss = 0 ;
				_state_instance_boss = false ;
			}
			break;
			// Stage 3 resets the cycle and counts one more round.
			default :
				_count_boss = 0 ;
				_stage_boss = 0 ;
				_count_round ++ ;
			break;
		}
	}

	IEnumerator _Instance_Boss_Delay( float _time )
	{
		yield return new WaitForSeconds( _time );
		// The burst interval is picked once per burst, in [0.2, 0.4) seconds.
		InvokeRepeating("InstanceBossFast" , 0.2f , Random.Range( 0.2f ,0.4f ));
	}

	private int _count_fast ;
	private void InstanceBossFast()
	{
		// Int Random.Range gives an x of 5 or 6.
		Instantiate( _go_bezier , new Vector3( Random.Range( 5 ,7 ) ,0 ) , Quaternion.identity );
		_count_fast ++ ;
		// Each burst spawns 15 fast enemies.
		if ( _count_fast >= 15 )
		{
			CancelInvoke("InstanceBossFast");
			_count_fast = 0 ;
		}
	}
	void Update () 
	{
		if ( !_state_instance_boss )
		{
			if ( GameObject.FindGameObjectsWithTag("boss").Length == 0 && GameObject.FindGameObjectsWithTag("superboss").Length==0)
				_state_instance_boss = true ;
		}
		if ( GameObject.FindGameObjectsWithTag("superboss").Length == 0 )
		{
			FindObjectOfType<cls_bg_ctrl>()._move = true ;
		}

		if ( _list_boss_enable.Count > 0)
		{
			// _cat_attack records the last state, so Cat_Attack runs only when the list goes from
			// empty to non-empty.
			if ( !_cat_attack )
			{
				_cat_attack = true ;
				FindObjectOfType<cls_singleton_game>().Cat_Attack();
			}
		}else{
			if ( _cat_attack )
				_cat_attack = false ;
		}
	}
}
