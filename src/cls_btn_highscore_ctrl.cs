/*
 * Routes a click by the button object's name. Up and down send LoadMore with false and true to the
 * high-score object. Reload hides the reload button, restores the loading text and sends Load.
 */
using UnityEngine;

public class cls_btn_highscore_ctrl : MonoBehaviour {
	void OnClick(){
		switch(gameObject.name){
			case "btn_up":
				FindObjectOfType<cls_hight_score>().SendMessage("LoadMore",false,SendMessageOptions.DontRequireReceiver);
				break;
			case "btn_down":
				FindObjectOfType<cls_hight_score>().SendMessage("LoadMore",true,SendMessageOptions.DontRequireReceiver);
				break;
			case "btn_reload":
				FindObjectOfType<cls_bg_box_ctrl>()._go_btn_reload.transform.localScale = Vector3.zero;
				FindObjectOfType<cls_bg_box_ctrl>()._go_loading.GetComponent<UILabel>().text = "LOADING...";
				FindObjectOfType<cls_hight_score>().SendMessage("Load",true, SendMessageOptions.DontRequireReceiver);
				break;
			default:
				break;
		}
	}
}
