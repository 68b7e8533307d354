/*
 * Drives the safe button. The singleton's timer calls Enable_Safe, which arms the button, flashes
 * its child sprite and pulses its scale. A click while armed shows the object tagged safe and
 * clears the singleton's _safe flag so its timer starts again. Update keeps that object shown for
 * _time_life seconds and hides it at all other times.
 */
using UnityEngine;

public class cls_btn_safe : MonoBehaviour {
	GameObject _go_safe;
	
	bool _safe;
	bool _enable;
	public float _time_count;
	public float _time_life = 5;

	SpriteRenderer _sprite_child;
	int change;

	// Use this for initialization
	void Awake () {
		_go_safe = GameObject.FindWithTag("safe");
        _sprite_child = transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>();
        _sprite_child.color = Color.clear;
	}
	
	public void OnMouseUpAsButton(){
		if(_enable){
			_safe = true;
			_enable = false;
			_go_safe.transform.localScale = Vector3.one;
			// Lets the singleton count toward its next Enable_Safe call.
			FindObjectOfType<cls_singleton_game>()._safe = false;
			
			CancelInvoke("Change_Color");
            _sprite_child.color = Color.clear;
			
			if(GetComponent<TweenScale>()){
				Destroy(GetComponent<TweenScale>());
			}
			transform.localScale = Vector3.one *.8f;
		}
	}
	// Update is called once per frame
	void Update () {
		if(_safe){
			if(_time_count < _time_life){
				_time_count += Time.deltaTime;
			}else{
				_safe = false;
				_time_count = 0;
			}
		}else{
			_go_safe.transform.localScale = Vector3.zero;
		}
	}

	void Enable_Safe(){
		_enable = true;
		InvokeRepeating("Change_Color",0,.4f);
		
		TweenScale _tween_scale = gameObject.AddComponent<TweenScale>();
		_tween_scale.from = Vector3.one * .8f;
		_tween_scale.to = Vector3.one * 1.1f;
		_tween_scale.duration = 1;
		_tween_scale.style = UITweener.Style.PingPong;
		_tween_scale.ignoreTimeScale = false;
	}

	/// <summary>
	/// change is incremented before the switch, so starting from 0 the calls give white, then blue,
	/// then no colour change while it resets to -1, then red.
	/// </summary>
	void Change_Color(){
		change++;
		switch(change){
			case 0:
				_sprite_child.color = Color.red;
				break;
			case 1:
				_sprite_child.color = Color.white;
				break;
			case 2:
				_sprite_child.color = Color.blue;
				break;
			default:
				change = -1;
				break;
		}
	}
}
