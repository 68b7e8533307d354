/*
 * Clicking this loads the scene at build index 0.
 */
using UnityEngine;

public class cls_btn_back : MonoBehaviour {

	void OnClick(){
		Application.LoadLevel(0);
	}
}
