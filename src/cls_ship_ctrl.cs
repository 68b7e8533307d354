/*
 * Tracks the player ship's health, shows it as a bar and percent text, and sinks the ship when it
 * dies. Start raises health by the level's extra time scale and stores full_health. Update enables
 * the parent's colliders only in the play state and refreshes the display. Hits from boss bullets
 * and bosses lower health and call the repair cats. At 0 health, State_Die sinks the ship and
 * sends gameover to the singleton.
 */
using UnityEngine;
using System.Collections;

public class cls_ship_ctrl : MonoBehaviour {
	public float full_health;
	public float health = 300;

	private GameObject _go_health;
	private bool state_die;

	public float percent;

	private cls_singleton_game _singleton;

	// Use this for initialization
	void Start () {
		_singleton = FindObjectOfType<cls_singleton_game>();
		// A time scale above 1 adds up to 1000. For example, a scale of 1.4 adds 400, so the
		// default 300 becomes 700.
		health += Mathf.Round(Mathf.Clamp01(_singleton._time_scale-1) * 1000);
		full_health = health;

		_go_health = _singleton._go_health;
	}
	
	// Update is called once per frame
	void Update () {
		if(_singleton._state_game != State_Game.play){
			gameObject.transform.parent.GetComponentInChildren<PolygonCollider2D>().enabled = false;
			gameObject.transform.parent.GetComponentInChildren<BoxCollider2D>().enabled = false;
		}else{
			gameObject.transform.parent.GetComponentInChildren<PolygonCollider2D>().enabled = true;
			gameObject.transform.parent.GetComponentInChildren<BoxCollider2D>().enabled = true;
		}

		if(_singleton._state_game == State_Game.gameover){
			_go_health.transform.parent.GetComponentInChildren<TextMesh>().text = string.Empty;
		}else if(health <= 0 && state_die == false){
			health = 0;
			state_die = true;
			StartCoroutine(State_Die());
		}else{
			percent = (health/full_health)*100;
			_go_health.GetComponent<cls_state_ctrl>().percent = percent;
			// The percent text is rounded; for example, 350 of 700 health shows 50%.
			_go_health.transform.parent.GetComponentInChildren<TextMesh>().text = Mathf.Clamp(Mathf.Round(percent),0,full_health) + "%";
		}
	}

	IEnumerator State_Die(){
		state_die = true;

		audio.Play();
		Instantiate(_singleton._go_effect_no,transform.position,Quaternion.identity);

		// The ship's grandparent is the object that moves, so its tween is replaced by one that
		// sinks it to y -3 over 2 seconds.
		Transform _tauchien = transform.parent.parent;

		if(_tauchien.gameObject.GetComponent<TweenPosition>()){
			Destroy(_tauchien.gameObject.GetComponent<TweenPosition>());
		}

		TweenPosition _tween_position = _tauchien.gameObject.AddComponent<TweenPosition>();
		_tween_position.from = _tauchien.position;
		_tween_position.to = new Vector3(_tauchien.position.x,-3);
		_tween_position.duration = 2;
		_tween_position.style = UITweener.Style.Once;

		yield return new WaitForSeconds(2);
		FindObjectOfType<cls_singleton_game>().SendMessage("Nav_State",State_Game.gameover,SendMessageOptions.DontRequireReceiver);
	}

	void OnCollisionEnter2D(Collision2D coll){
		if(coll.gameObject.tag == "bullet_boss" && health > 0){
			health -= coll.gameObject.GetComponent<cls_bullet_boss>()._damage;
			// Starting the flash only from white keeps quick repeat hits from restarting it.
			if(GetComponent<SpriteRenderer>().color == Color.white){
				StartCoroutine(ColorSprite());
			}
		}

		if(coll.gameObject.tag == "boss" && health > 0){
			health -= 100;
			Instantiate(_singleton._go_effect_no,transform.position,Quaternion.identity);

			GameObject _effect_coin = Instantiate(_singleton._go_effect_coin,coll.gameObject.transform.position,Quaternion.identity) as GameObject;
			Destroy(_effect_coin,3);
		}

		// Any collision while health is below full sends Repair to every repair cat.
		if(health < full_health){
			foreach(cls_cat_repair_ctrl _obj in FindObjectsOfType<cls_cat_repair_ctrl>()){
				_obj.SendMessage("Repair",SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	IEnumerator ColorSprite(){
		GetComponent<SpriteRenderer>().color = Color.gray;
		yield return new WaitForSeconds(.5f);
		GetComponent<SpriteRenderer>().color = Color.grey;
		yield return new WaitForSeconds(.5f);
		GetComponent<SpriteRenderer>().color = Color.white;
	}
}
