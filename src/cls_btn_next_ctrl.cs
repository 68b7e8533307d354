/*
 * Dispatches presses on the level-select screen by this GameObject's name. The next and previous
 * buttons ask cls_select_level_ctrl to change page by +1 or -1, and the back button loads the menu
 * scene.
 */
using UnityEngine;

public class cls_btn_next_ctrl : MonoBehaviour
{
    cls_select_level_ctrl _cls_select_level;

	void Start()
	{
        _cls_select_level = FindObjectOfType<cls_select_level_ctrl>();
	}

	void Update()
	{
		if (GetComponent<cls_btn_ctrl>()._state)
		{
		    GetComponent<cls_btn_ctrl>()._state = false;
			    switch (name)
			    {
			    case "btn_next":
                    // SendMessage calls the private Change_level on the controller found in Start.
                    // DontRequireReceiver means nothing happens if no such method exists.
                    _cls_select_level.SendMessage("Change_level", 1, SendMessageOptions.DontRequireReceiver);
				    break;
			    case "btn_pre":
                    _cls_select_level.SendMessage("Change_level", -1, SendMessageOptions.DontRequireReceiver);
				    break;
                case "btn_back":
                    Application.LoadLevel(Global._scene_menu);
				    break;
			    default:
			    	break;
			    }
		}
	}
}
