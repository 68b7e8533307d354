/*
 * Turns a press of the sibling cls_btn_ctrl into a Nav_State pause message to the game object,
 * clearing the flag so the press acts once.
 */
using UnityEngine;

public class cls_btn_pause : MonoBehaviour {
	void Update () 
	{
		if ( GetComponent<cls_btn_ctrl>()._state )
		{
			GetComponent<cls_btn_ctrl>()._state = false ;
			FindObjectOfType<cls_singleton_game>().SendMessage("Nav_State" , State_Game.pause , SendMessageOptions.DontRequireReceiver);
		}

	}
}
