/*
 * Holds the level's shared state and flow: coins, kilometres, level, the slot and cat lists, and
 * the combo and safe timers. Awake loads the saved coins and level, sets the time scale and
 * kilometre target, registers the cat buttons and ship slots, and queues the opening messages.
 * Update times the combo and safe buttons. Nav_State, reached through SendMessage from other
 * scripts, switches the game state, overlays and time scale. UpScore sends the saved best score to
 * the score URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cls_singleton_game : MonoBehaviour {
	private static cls_singleton_game _instance;
	public State_Game _state_game;
	
	[Header("State Game")]
	public GameObject _go_black;
	public GameObject _go_pause;
	public GameObject _go_next_level;
	public GameObject _go_gameover;
	public GameObject _go_effect_no;
	public GameObject _go_effect_2;
	public GameObject _go_effect_smoke;
	public GameObject _go_effect_coin;

	[Header("Header")]
	[Space(10)]
	public GameObject _go_health;
	public GameObject _go_coin;
	public GameObject _go_km;

	public int _coin;
	public int _km;

	public int _level;

	[Space(10)]
	[Header("Cat")]
	public List<GameObject> _list_cat;
	public GameObject _go_cat_btn;
	public GameObject _go_loading_btn;
	public List<GameObject> _list_cat_btn = new List<GameObject>();	
	public List<GameObject> _list_target = new List<GameObject>();
	public Sprite[] _sprites_cat;
	
	public List<GameObject> _list_cat_enable;

	public bool _combo;
	public float _time_combo;

	public bool _safe;
	public float _time_safe;

	public float _time_scale;
	public int _target;

	public GameObject _go_lbl_msg;
	private Animator _animator_msg;
	private TextMesh _txt_title;

	private bool _endgame;

	void Awake(){
		_coin = PlayerPrefs.GetInt(Global._pf_coin);
		_level = PlayerPrefs.GetInt(Global._pf_current_level);
		// Later levels run faster and go further. For example, level 3 of 5 gives a time scale of
		// 1.4 and a target of 175 km.
		_time_scale = 1 + (float) (_level-1)/PlayerPrefs.GetInt(Global._pf_max_level);
		_target = 100 + _level*25;
		Time.timeScale = _time_scale;

		_animator_msg = _go_lbl_msg.GetComponent<Animator>();
		_txt_title = _go_lbl_msg.GetComponent<TextMesh>();

		foreach(GameObject _go in GameObject.FindGameObjectsWithTag("cat_btn")){
			if(_list_cat_btn.Contains(_go) == false){
				_list_cat_btn.Add(_go);
				// Each cat button starts with a loading child.
				Instance_Loading(_go);
			}
		}

		foreach(GameObject _go in GameObject.FindGameObjectsWithTag("pos_ship")){
			if(_list_target.Contains(_go) == false){
				_list_target.Add(_go);
			}
		}

		StartCoroutine(SetMessage(Color.red,"Start",0,1.5f));
		StartCoroutine(SetMessage(Color.blue,"Target: " + _target + "km",3,2));
	}

	void Update(){
		if(_combo == false){
			_time_combo += Time.deltaTime;
			if(_time_combo >= 20){
				_combo = true;
				_time_combo = 0;
				FindObjectOfType<cls_btn_combo>().SendMessage("Enable_Combo",SendMessageOptions.DontRequireReceiver);
			}
		}

		if(_safe == false){
			_time_safe += Time.deltaTime;
			// The safe wait shortens as the scale grows; a scale of 1.4 gives 7.2 seconds of
			// scaled time. Each timer pauses while its flag is true, and cls_btn_safe clears _safe
			// when the button is used.
			if(_time_safe >= 10 - (_time_scale * 2)){
				_safe = true;
				_time_safe = 0;
				FindObjectOfType<cls_btn_safe>().SendMessage("Enable_Safe",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void Instance_Loading(GameObject _pr_cat_btn){
		// NGUITools.AddChild creates the loading prefab as a child of the button, and the child is
		// given its button through _parent.
		GameObject _go_loading = NGUITools.AddChild(_pr_cat_btn, _go_loading_btn);
		_go_loading.GetComponent<cls_loading_btn_ctrl>()._parent = _pr_cat_btn;
	}

	void Instance_Cat(GameObject _pr_cat_btn){
		GameObject _go_cat = Instantiate(_go_cat_btn) as GameObject;
		_go_cat.transform.position = _pr_cat_btn.transform.position;
		_go_cat.transform.parent = _pr_cat_btn.transform;
		// A sorting order of -1 draws the new cat behind sprites at order 0 in its layer.
		_go_cat.GetComponent<SpriteRenderer>().sortingOrder = -1;
	}

	public static cls_singleton_game instance{
		get{
			// Looks the object up on first use and reuses it after that.
			if(_instance == null){
				_instance = FindObjectOfType<cls_singleton_game>();
			}
			return _instance;
		}
	}

	void Nav_State(State_Game _pr_state_game){
		// After gameover or nextlevel, later state requests are ignored.
		if(_endgame){
			return;
		}
		_state_game = _pr_state_game;
		// Clearing the overlay and pause menu first means each state starts with neither shown.
		// Play then returns early and keeps the level's time scale, while every other state stops
		// time.
		Destroy_Game_State();
		switch(_pr_state_game){
			case State_Game.play:
				Time.timeScale = _time_scale;
				return;
			case State_Game.pause:
				_go_black.transform.localScale = Vector3.one;
				Instantiate(_go_pause).name = "pause";
				break;
			case State_Game.gameover:
				_go_black.transform.localScale = Vector3.one;
				
				cls_public.ShowAdmobFull();

				Instantiate(_go_gameover).name = "game_over";
				_endgame = true;
				break;
			case State_Game.nextlevel:
				// Saves the next level so the next scene load starts there.
				PlayerPrefs.SetInt(Global._pf_current_level,_level + 1);

				_go_black.transform.localScale = Vector3.one;
				
				cls_public.ShowAdmobFull();

				Instantiate(_go_next_level).name = "next_level";
				
				_endgame = true;
				break;
			default:
				break;
		}
		Time.timeScale = 0;
	}

	void Destroy_Game_State(){
		_go_black.transform.localScale = Vector3.zero;
		if(GameObject.Find("pause")){
			Destroy(GameObject.Find("pause"));
		}
		Time.timeScale = _time_scale;
	}

	public void Cat_Attack(){
		foreach(GameObject _obj in _list_cat_enable){
			_obj.SendMessage("Attack",SendMessageOptions.DontRequireReceiver);
		}
	}

	public IEnumerator SetMessage(Color _color,string _text = "",float _delay = 0,float _time = 2f){
		// Waits in scaled time, so a time scale of 0 holds the message on screen. All calls share
		// one label, so an overlapping call overwrites its text.
		yield return new WaitForSeconds(_delay);
		_animator_msg.SetBool("show",true);
		_txt_title.color = _color;
		_txt_title.text = _text;
		yield return new WaitForSeconds(_time);
		_animator_msg.SetBool("show",false);
	}

	IEnumerator PostHightScore(string _url) {
		WWW hs_get = new WWW(_url);
		yield return hs_get;
	}

	public void UpScore(){
		string _url;
		string email = cls_public.getEmail();	
		string userName;
		if(string.IsNullOrEmpty(email))
		{			
			userName = "Player";
			
		}
		else
		{
			userName = cls_public.getName();
		}

		// The score is the saved best coin count. Name, device id and email are URL-escaped, and
		// empty values are sent empty. With no email, the name is Player.
		_url=cls_public.urlUpScore+"partner_id=1&game_id="+cls_public.score_id+"&score="+PlayerPrefs.GetInt(Global._pf_max_coin)+"&name="+EscapeQueryValue(userName)+"&mark="+EscapeQueryValue(SystemInfo.deviceUniqueIdentifier)+"&email="+EscapeQueryValue(email);
		StartCoroutine(PostHightScore(_url));
	}

	private static string EscapeQueryValue(string _value){
		return string.IsNullOrEmpty(_value) ? string.Empty : WWW.EscapeURL(_value);
	}
}
