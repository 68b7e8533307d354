/*
 * Drives one boss enemy. It slides in from the right on a TweenPosition, then moves vertically
 * with iTween, firing bullets on a timer while the game state is play. Awake sets up the entry
 * tween. For the super variants, Awake also stops the background and updates counters on the
 * shared boss list. Once past x 4 the boss joins that list's enabled set, which gates Shoot.
 * Player bullets lower health and update a child state bar, and a hit at zero health removes the
 * boss, spawns effects and adds 5 coins.
 */
using UnityEngine;
using System.Collections;
public class cls_boss_ctrl : MonoBehaviour {
	public boss _boss;
	public float health = 50;
	/// <summary>
	/// Captured in Awake before any damage and used as the clamp ceiling and the 100% point of the
	/// state bar.
	/// </summary>
	private float full_health;
	public GameObject _go_bullet;
	private cls_list_boss_trl _cls_list_boss;
	private cls_singleton_game _cls_singleton;
	public float _damage;
	public bool _enable;
	public bool _super_boss;
	TweenPosition _tween_pos;
	int typemove;
	void Awake()
	{
		full_health = health;
		_cls_list_boss = FindObjectOfType<cls_list_boss_trl>();
		_cls_singleton = FindObjectOfType<cls_singleton_game>();
		_tween_pos = gameObject.AddComponent<TweenPosition>();
		_tween_pos.ignoreTimeScale = false;
		// Spawns off-screen at x 6 with a random height in [-1, 1]. boss1 and boss2 override the
		// target to x 3 over 4 s, while the others stop at x 2.8 after 2 s.
		Vector3 posicion_pantalla = new Vector3(6,Random.Range(-1f,1f));
		transform.position = posicion_pantalla;
		_tween_pos.from = posicion_pantalla;
		_tween_pos.to = new Vector3(2.8f,posicion_pantalla.y);
		_tween_pos.duration = 2f;
		switch (_boss)
		{
		case boss.boss1:
		case boss.boss2:
			_tween_pos.to = new Vector3(3f,posicion_pantalla.y);
			_tween_pos.duration = 4f;
			break;
		case boss.boss_super1:
		case boss.boss_super2:
		case boss.boss_super3:
		case boss.boss_super4:
		case boss.boss_super5:
		case boss.boss_super6:
			// Super bosses halt background movement, advance the stage counter and reset the list
			// controller's boss count and instance flag.
			cls_bg_ctrl _cls_bg_ctrl = FindObjectOfType<cls_bg_ctrl>();
			_cls_bg_ctrl._move = false;
			_super_boss = true;
			_cls_list_boss._stage_boss++;
			_cls_list_boss._state_instance_boss = false;
			_cls_list_boss._count_boss = 0;
			break;
		}
	}
	void Start()
	{
		if(_cls_singleton._state_game != State_Game.play)
			return;
		// Shoot is scheduled only if the state is play when Start runs: first shot after 1 s, then
		// every 0.8 s.
		InvokeRepeating("Shoot", 1f,0.8f);
	}
	void Update()
	{
		if(_cls_singleton._state_game != State_Game.play)
		{
			GetComponent<PolygonCollider2D>().enabled = false;
		}else{
			GetComponent<PolygonCollider2D>().enabled = true;
		}
		// The boss counts as enabled only after crossing x 4. The Contains check keeps the list
		// free of duplicates.
		if(!_enable)
			if(transform.position.x < 4)
			{
				_enable = true;
				if(!_cls_list_boss._list_boss_enable.Contains(gameObject))
					_cls_list_boss._list_boss_enable.Add(gameObject);
			}
		// Phase 0 waits for the entry tween to end, then tweens to y 1.2 at 3 s per unit of
		// distance. For example, from y -0.5 that takes 1.7 * 3 = 5.1 s.
		if(!_tween_pos.enabled)
		{
			if(typemove == 0)
			{
				_tween_pos.to = new Vector3(transform.position.x,1.2f);
				_tween_pos.from = transform.position;
				_tween_pos.duration = Mathf.Abs(1.2f-transform.position.y) *3;
				_tween_pos.enabled = true;
				typemove++;
			}
			// Runs after that second tween finishes and starts an endless linear ping-pong to y
			// -1.2 (-0.9 for super bosses). Setting typemove to 2 ends all phase changes.
			if(typemove == 1)
			{
				if(!_tween_pos.enabled)
				{
					if(!_super_boss)
						iTween.MoveTo(gameObject,iTween.Hash("y",-1.2f,"time",3f,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.linear));
					else
						iTween.MoveTo(gameObject,iTween.Hash("y",-0.9f,"time",4f,"looptype",iTween.LoopType.pingPong,"easetype",iTween.EaseType.linear));
					typemove++;
				}
			}
		}
	}
	public void Shoot()
	{
		if (_cls_singleton._state_game != State_Game.play) {
			return;
		}
		if(_cls_list_boss._list_boss_enable.Contains(gameObject))
			Instantiate(_go_bullet,transform.localPosition - Vector3.right*0.2f,Quaternion.identity);
	}
	
	public void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.tag == "bullet_player")
		{
			if(health > 0)
			{
				// Clamping keeps health within [0, full_health]. For example, 50 minus 20 damage
				// leaves 30, so the bar shows 60.
				health = Mathf.Clamp(health - coll.gameObject.GetComponent<cls_bullet_player>()._damage,0,full_health);
				transform.GetComponentInChildren<cls_state_ctrl>().percent = health/full_health *100;
				NGUITools.AddChild(gameObject, FindObjectOfType<cls_singleton_game>()._go_effect_2).transform.position = coll.contacts[0].point;
				// The flash starts only from white, so hits during the 1.5 s red-grey-cyan cycle
				// don't stack coroutines.
				if(GetComponent<SpriteRenderer>().color == Color.white)
					StartCoroutine(ColorSprite());
			}
			else
			{
				// Death needs one more hit after health has reached 0.
				Instantiate(_cls_singleton._go_effect_no,transform.localPosition,Quaternion.identity);
				Destroy(Instantiate(_cls_singleton._go_effect_coin,transform.localPosition,Quaternion.identity),3f);
				if(_cls_list_boss._list_boss_enable.Contains(gameObject))
					_cls_list_boss._list_boss_enable.Remove(gameObject);
				Destroy(gameObject);
				_cls_singleton._coin += 5;
			}
		}
	}
	IEnumerator ColorSprite()
	{
		GetComponent<SpriteRenderer>().color = Color.red;
		yield return new WaitForSeconds(0.5f);
		GetComponent<SpriteRenderer>().color = Color.grey;
		yield return new WaitForSeconds(0.5f);
		GetComponent<SpriteRenderer>().color = Color.cyan;
		yield return new WaitForSeconds(0.5f);
		GetComponent<SpriteRenderer>().color = Color.white;
	}
	public void OnDestroy()
	{
		if(_super_boss)
			FindObjectOfType<cls_bg_ctrl>()._instance_boss = false;
	}
}
