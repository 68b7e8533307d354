/*
 * Lets the player drag a cat button onto a ship slot to place a cat there. Update does its own
 * mouse hit test and calls OnMouseDown, OnMouseDrag and OnMouseUp. The trigger callbacks choose
 * which slot in the singleton's _list_target lies under the item and highlight it. A release over
 * a slot replaces any cat already there, spawns the chosen cat, refills the button slot and
 * updates the three-of-a-kind bonus. A release elsewhere either snaps the item back or discards it
 * for a coin.
 */
using UnityEngine;

public class cls_drag_drop_item : MonoBehaviour {
	public bool isdown;
	public bool enable;
	public bool click;
	public bool reset_pos;
	Vector3 _pos_init;
	GameObject _go_parent;
	public GameObject _go_target;

	private cls_singleton_game _singleton;
	private Vector3 screenPoint;
	private Vector3 offset;
	public bool vacham;

	// Use this for initialization
	void Start () {
		_pos_init = transform.position;
		_go_parent = transform.parent.gameObject;
		_singleton = FindObjectOfType<cls_singleton_game>();
		foreach(GameObject _obj in _singleton._list_target){
			_obj.GetComponent<SpriteRenderer>().enabled = false;
		}
	}

	void Update(){
		if(isdown == false){
			if(Input.GetMouseButtonDown(0)){
				Ray _ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				// A 2D ray with zero direction only tests which collider lies under the cursor
				// point.
				RaycastHit2D _mouseOver = Physics2D.Raycast(new Vector2(_ray.origin.x,_ray.origin.y),Vector2.zero);
				if(_mouseOver.collider != null && _mouseOver.collider.gameObject.Equals(gameObject)){
					click = true;
					enable = false;
					if(!isdown){
						isdown = true;
						// Grabbing this item removes every other item under the same parent.
						if(_go_parent.transform.childCount > 1){
							for(int i=0;i<_go_parent.transform.childCount;i++){
								if(_go_parent.transform.GetChild(i).gameObject != gameObject){
									Destroy(_go_parent.transform.GetChild(i).gameObject);
								}
							}
						}
						OnMouseDown();
					}else{
						OnMouseDrag();
					}
				}
			}
		}else{
			OnMouseDrag();
		}

		// Every button release, even away from this item, reaches OnMouseUp. An item that has not
		// moved is less than 0.4 from its start, so it only snaps in place.
		if(Input.GetMouseButtonUp(0)){
			isdown = false;
			OnMouseUp();
		}
	}

	void OnMouseDown(){
		reset_pos = false;
		// Keeps the grabbed point under the cursor so the item does not jump.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenPoint.z));
		foreach(GameObject _obj in _singleton._list_target){
			_obj.GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	void OnMouseDrag(){
		// reset_pos, set by a short drop, and enable, set after release, both stop further
		// dragging.
		if(!reset_pos && !enable){
			Vector3 _curScreenPoint = new Vector3(Input.mousePosition.x,Input.mousePosition.y,screenPoint.z);
			Vector3 _curPosition = Camera.main.ScreenToWorldPoint(_curScreenPoint) + offset;
			transform.position = _curPosition;
		}
	}

	void OnMouseUp(){
		if(_go_target){
			// A cat already on the slot is swapped out. A stripped copy of the button flies up
			// with its sound and is destroyed after 4 seconds, and the player gains 2 coins.
			if(_go_target.transform.childCount > 0){
				GameObject _go_cat = _go_target.transform.GetChild(0).gameObject;
				GameObject _cat_btn = Instantiate(_singleton._go_cat_btn,_go_cat.transform.position,Quaternion.identity) as GameObject;

				Destroy(_cat_btn.GetComponent<cls_cat_btn_ctrl>());
				Destroy(_cat_btn.GetComponent<cls_drag_drop_item>());

				SpriteRenderer sprite = _cat_btn.GetComponent<SpriteRenderer>();

				_cat_btn.rigidbody2D.velocity = Vector2.up * 3;
				_cat_btn.audio.Play();
				Destroy(_cat_btn,4);
				
				_singleton._coin += 2;
				
				GameObject _effect_coin = Instantiate(_singleton._go_effect_coin,_go_cat.transform.position,Quaternion.identity) as GameObject;
				Destroy(_effect_coin,3);
				
				// Tags cat1 to cat4 pick sprites 0 to 3 for the flying copy; any other tag keeps
				// the prefab's sprite.
				switch(_go_cat.tag){
					case "cat1":
						sprite.sprite = _singleton._sprites_cat[0];
						break;
					case "cat2":
						sprite.sprite = _singleton._sprites_cat[1];
						break;
					case "cat3":
						sprite.sprite = _singleton._sprites_cat[2];
						break;
					case "cat4":
						sprite.sprite = _singleton._sprites_cat[3];
						break;
					default:
						break;
				}

				Destroy(_go_cat);
				// Destroy takes effect at the end of the frame, so child 0 is still the old cat
				// here and is taken out of the enabled list.
				if(_singleton._list_cat_enable.Contains(_go_target.transform.GetChild(0).gameObject)){
					_singleton._list_cat_enable.Remove(_go_target.transform.GetChild(0).gameObject);
				}
			}

			foreach(GameObject _obj in _singleton._list_target){
				_obj.GetComponent<SpriteRenderer>().enabled = false;
			}

			// The button's _cat value indexes the singleton's _list_cat prefabs.
			int _stt_cat = (int) GetComponent<cls_cat_btn_ctrl>()._cat;
			GameObject _go_cat_locked = Instantiate(_singleton._list_cat[_stt_cat]) as GameObject;

			_go_cat_locked.transform.parent = _go_target.transform;
			_go_cat_locked.transform.localPosition = Vector3.zero;
			enable = true;

			// Puts a loading child back on the button slot this item came from.
			_singleton.Instance_Loading(_go_parent);

			if(_singleton._list_cat_enable.Contains(_go_cat_locked) == false){
				_singleton._list_cat_enable.Add(_go_cat_locked);
			}

			// With exactly three cats placed, all sharing the first cat's object name, each
			// becomes super at full health and scale 1.2. Otherwise each loses super and returns
			// to scale 1.
			if(_singleton._list_cat_enable.Count == 3){
				string name_cat = _singleton._list_cat_enable[0].name;
				int count = 0;
				foreach(GameObject _obj in _singleton._list_cat_enable){
					if(_obj.name == name_cat){
						count ++;
					}
				}

				if(count == 3){
					foreach(GameObject _obj in _singleton._list_cat_enable){
						if(_obj.GetComponent<cls_cat_ctrl>()){
							cls_cat_ctrl _script = _obj.GetComponent<cls_cat_ctrl>();
							_script._super = true;
							_script._health = _script._full_health;
						}else{
							cls_cat_repair_ctrl _script = _obj.GetComponent<cls_cat_repair_ctrl>();
							_script._super = true;
							_script._health = _script._full_health;
						}
						_obj.transform.localScale = Vector3.one * 1.2f;
					}
				}else{
					foreach(GameObject _obj in _singleton._list_cat_enable){
						if(_obj.GetComponent<cls_cat_ctrl>()){
							_obj.GetComponent<cls_cat_ctrl>()._super = false;
						}else{
							_obj.GetComponent<cls_cat_repair_ctrl>()._super = false;
						}
						_obj.transform.localScale = Vector3.one;
					}
				}
			}
			Destroy(gameObject);
		}else{
			if(!enable){
				// A drop under 0.4 units from the start counts as no move and snaps back. A longer
				// drop sends the item upward, refills its slot and pays 1 coin.
				float dis = Vector2.Distance(_pos_init,transform.position);
				if(dis < .4f){
					reset_pos = true;
					transform.position = _pos_init;
				}else{
					_singleton.Instance_Loading(_go_parent);
					rigidbody2D.velocity = Vector2.up *3;
					Global.RemoveChild(gameObject);

					GameObject _effect_coin = Instantiate(_singleton._go_effect_coin,transform.localPosition,Quaternion.identity) as GameObject;
					Destroy(_effect_coin,3);
					_singleton._coin ++;
				}
				// Marks the item as released, so later button releases skip this branch.
				enable = true;
			}
		}
	}

	public void OnTriggerStay2D(Collider2D other){
		// The first collider touched becomes the target, and only a matching slot is highlighted.
		// While vacham stays true, other overlaps cannot change the target.
		if(!vacham){
			_go_target = other.gameObject;
			foreach(GameObject _obj in _singleton._list_target){
				if(_obj == _go_target){
					_obj.GetComponent<SpriteRenderer>().enabled = true;
				}else{
					_obj.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
		}
		vacham = true;
	}

	public void OnTriggerExit2D(Collider2D other){
		// Leaving any collider clears the target and hides every slot highlight.
		if(vacham){
			_go_target = null;
			foreach(GameObject _obj in _singleton._list_target){
				_obj.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		vacham = false;
	}
}
