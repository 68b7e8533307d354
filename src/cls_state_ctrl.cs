/*
 * Shows a percent as a bar. The x scale is percent/100, and the colour is red under 25, yellow
 * under 75, and otherwise magenta when _full or white. For example, 40 gives a scale of 0.4 in
 * yellow.
 */
using UnityEngine;

public class cls_state_ctrl : MonoBehaviour {
	public bool _full;
	
	[Header("Phần trăm")]
	[Range(0,100)]
	[Space(5)]
	public float percent = 100;
	
	// Update is called once per frame
	void Update () {
		if(percent <= 0){
			percent = 0;
		}
		if(percent < 25){
			GetComponent<SpriteRenderer>().color = Color.red;
		}else if(percent < 75){
			GetComponent<SpriteRenderer>().color = Color.yellow;
		}else if(_full){
			GetComponent<SpriteRenderer>().color = Color.magenta;
		}else{
			GetComponent<SpriteRenderer>().color = Color.white;
		}
		transform.localScale = new Vector3(percent/100,1,1);
	}
}
