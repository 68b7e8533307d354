/*
 * Handles the in-game menu buttons and the Escape key. On Escape it saves a new best coin total
 * and loads scene 0. Otherwise, when the sibling cls_btn_ctrl reports a press, it clears the flag
 * and uses this object's name to resume play, go home, replay or move on.
 */
using UnityEngine;

public class cls_btn_mnu_gameplay_ctrl : MonoBehaviour {
	private cls_singleton_game _singleton;
	void Start () 
	{
		_singleton = FindObjectOfType<cls_singleton_game>();
	}
	void Update () {
		// GetKey is true on every frame the key is held, so this branch can run repeatedly until
		// the scene changes.
		if ( Input.GetKey( KeyCode.Escape))
		{
			if (_singleton._coin > PlayerPrefs.GetInt(Global._pf_max_coin))
			{
				PlayerPrefs.SetInt(Global._pf_max_coin , _singleton._coin);
				_singleton.UpScore();
			}
			Application.LoadLevel(0);
		}
		if ( GetComponent<cls_btn_ctrl>()._state )
		{
			// Clearing the flag makes each press act once.
			GetComponent<cls_btn_ctrl>()._state = false ;
			switch( name )
			{
				case "bt_play" :
					_singleton.SendMessage("Destroy_Game_State" , SendMessageOptions.DontRequireReceiver);
					_singleton._state_game = State_Game.play ;
					// Applies the game's own stored time scale again.
					Time.timeScale = _singleton._time_scale ;
					FindObjectOfType<cls_system>()._press = false ;
					break;
				case "bt_home" :
					Application.LoadLevel(0);
					// This line still runs after the LoadLevel call, because control returns to
					// this method.
					PlayerPrefs.SetInt(Global._pf_current_level , Singleton<cls_select_level_ctrl>.Instance._current_level );
					break;
				case "bt_replay" :
					PlayerPrefs.SetInt(Global._pf_current_level , 
					                   _singleton._level);
					Application.LoadLevel(Application.loadedLevel );
					break;

				case "bt_next" :
					Application.LoadLevel(Application.loadedLevel );
					break;
			}
		}
	}
}
