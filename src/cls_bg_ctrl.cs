/*
 * Scrolls the background while _move is true, counts kilometres toward the level target and spawns
 * bosses at set progress points. Start gives every child sprite one randomly picked sprite and
 * caches the singleton, the boss list and the target. Update advances count_km, copies it into the
 * singleton's _km and sends the next-level state once the target is reached.
 */
using UnityEngine;
using System.Collections;

public class cls_bg_ctrl : MonoBehaviour {
	public Sprite[] _sprites;
	public cls_singleton_game _singleton;
	public cls_list_boss_trl _list_boss;

	public float count_km;
	private float _target;
	public int _count_dis;
	public bool _move;
	public bool _instance_boss;

	// Use this for initialization
	void Start () {
		int _rd_pos = Random.Range(0,_sprites.Length);
		foreach(SpriteRenderer _obj in transform.GetComponentsInChildren<SpriteRenderer>()){
			_obj.sprite = _sprites[_rd_pos];
		}
		_singleton = FindObjectOfType<cls_singleton_game>();
		_list_boss = FindObjectOfType<cls_list_boss_trl>();
		_target = _singleton._target;
	}
	
	// Update is called once per frame
	void Update () {
		if(!_move){
			GetComponent<TweenPosition>().enabled = false;
		}else{
			// Rounded percent of the target covered. For example, with a target of 150, a count_km
			// of 30 gives 20, which spawns boss 2. Range(3,5) picks 3 or 4. InstanceBoss sets
			// _instance_boss before its first wait, so later frames that still round to the same
			// percent start no second spawn.
			int _percent = Mathf.RoundToInt((count_km/_target)*100);
			if(!_instance_boss){
				switch(_percent){
					case 20:
						StartCoroutine(InstanceBoss(2));
						break;
					case 50:
						StartCoroutine(InstanceBoss(Random.Range(3,5)));
						break;
					case 75:
						StartCoroutine(InstanceBoss(Random.Range(5,7)));
						break;
					case 94:
						StartCoroutine(InstanceBoss(7));
						break;
					default:
						break;
				}
			}

			GetComponent<TweenPosition>().enabled = true;
			count_km += Time.deltaTime*2.5f;
			if(count_km >= _singleton._target){
				count_km = _singleton._target;
				_singleton.SendMessage("Nav_State",State_Game.nextlevel,SendMessageOptions.DontRequireReceiver);
			}
			_singleton._km = (int) count_km;
		}
	}

	IEnumerator InstanceBoss(int stt){
		_instance_boss = true;
		StartCoroutine(_singleton.SetMessage(Color.red,"Warning",0,1.5f));
		yield return new WaitForSeconds(3);
		Instantiate(_list_boss._list_boss[stt]);
	}
}
