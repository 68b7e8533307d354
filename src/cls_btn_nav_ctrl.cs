/*
 * Turns a press flagged on cls_btn_ctrl into a scene load: the scene named by _str_name, or build
 * index 0 when that name is empty.
 */
using UnityEngine;

public class cls_btn_nav_ctrl : MonoBehaviour {
    public string _str_name;
	// Update is called once per frame
	void Update ()
	{
		if (GetComponent<cls_btn_ctrl>()._state)
		{
		    // The flag is cleared before loading so that one press triggers only one load.
		    GetComponent<cls_btn_ctrl>()._state = false;
            if (!string.IsNullOrEmpty(_str_name))
            {
                Application.LoadLevel(_str_name);
            }
            else
            {
			    Application.LoadLevel(0);
            }
		}
	}
}
