/*
 * Fills a game-over or next-level panel from the game object at start, choosing by _state, and
 * records coins. Both panels then save a new best coin total and call UpScore.
 */
using UnityEngine;

public class cls_mnu_gameplay_ctrl : MonoBehaviour {
	public State_Game _state ;
	private cls_singleton_game _singleton ;
	public GameObject _go_txt_level ;
	public GameObject _go_txt_coin ;
	public GameObject _go_txt_km ;

	// Use this for initialization
	void Start () 
	{
		_singleton = FindObjectOfType<cls_singleton_game>();
		switch( _state )
		{
			case State_Game.gameover :
				_go_txt_level.GetComponent<TextMesh>().text = _singleton._level.ToString();
				_go_txt_coin.GetComponent<TextMesh>().text = _singleton._coin.ToString();
				_go_txt_km.GetComponent<TextMesh>().text = _singleton._km.ToString() + "/" + _singleton._target;
			break;
			case State_Game.nextlevel :
				_go_txt_level.GetComponent<TextMesh>().text = (_singleton._level+1).ToString();
				// The next level's distance goal is 100 + 25 per level; for example, level 3 shows
				// level 4 and 200.
				_go_txt_km.GetComponent<TextMesh>().text =  Mathf.RoundToInt( 100 + (  (_singleton._level+1) * 25 )).ToString();
				// Only the next-level panel saves the current coins to carry them forward.
				PlayerPrefs.SetInt(Global._pf_coin , _singleton._coin);
				break;
		}

		if (_singleton._coin > PlayerPrefs.GetInt(Global._pf_max_coin))
		{
			PlayerPrefs.SetInt(Global._pf_max_coin , _singleton._coin);
			_singleton.UpScore();
		}
	}
}
