/*
 * Spawns a cat for _parent through the game object, then removes this loading button. Awake caches
 * the game object and the rotation tween's duration, and FixedUpdate1 animates a dot label.
 */
using UnityEngine;

public class cls_loading_btn_ctrl : MonoBehaviour {
	private cls_singleton_game _singleton;
	public GameObject _parent ;
	public GameObject _go_lbl_percent ;
	private float _time_life ;
	private float _total_time ;
	void Awake () 
	{
		_singleton = FindObjectOfType<cls_singleton_game>();
		_total_time = GetComponent<TweenRotation>().duration ;
	}
	void Start () 
	{
		transform.localScale = Vector3.one * 1.15f ;
	}

	void FixedUpdate1 () 
	{
			_time_life += Time.fixedDeltaTime ;
			// Shows 0 to 3 dots; for example, 0.6 s gives 3 × 1 = 3 → 3 dots.
			int _count_dot = Mathf.RoundToInt( _time_life *5 ) %4 ;
				_go_lbl_percent.GetComponent<TextMesh>().text = string.Empty.PadLeft(_count_dot , '.');
	}

	public void Instance_Cat()
	{
		// No error is raised if nothing handles Instance_Cat, and the button is destroyed either
		// way.
		_singleton.SendMessage("Instance_Cat" ,  _parent , SendMessageOptions.DontRequireReceiver);
		Destroy( gameObject );
	}
}
