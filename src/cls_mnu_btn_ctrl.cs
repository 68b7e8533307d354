/*
 * Handles main-menu buttons by GameObject name. Play opens level select, score opens the
 * high-score scene, and sound toggles the sound pref and applies it to the global volume
 * immediately.
 */
using UnityEngine;

public class cls_mnu_btn_ctrl : MonoBehaviour
{
	void Update()
	{
		if (GetComponent<cls_btn_ctrl>()._state)
		{
		    GetComponent<cls_btn_ctrl>()._state = false;
			    switch (name)
			    {
			    case "btn_play":
				    Application.LoadLevel(Global._scene_select_level);
				    break;
                case "btn_about ":
			    
                    break;
			    case "btn_score":
				    Application.LoadLevel(Global._scene_highscore);
				    break;
			    case "btn_sound":
				    // Abs(v - 1) flips 1 to 0 and 0 to 1. This keeps the pref usable as both a
				    // volume and a sprite index for btn_sound.
				    PlayerPrefs.SetInt(Global._pf_sound, Mathf.Abs(PlayerPrefs.GetInt(Global._pf_sound)-1));
                    AudioListener.volume = PlayerPrefs.GetInt(Global._pf_sound);
				    break;
			    default:
			    	break;
			    }
		}
	}
}
