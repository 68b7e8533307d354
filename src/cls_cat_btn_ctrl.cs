/*
 * Picks a random cat kind, shows its sprite, and destroys itself above y = 3.
 */
using UnityEngine;

public class cls_cat_btn_ctrl : MonoBehaviour {
	public cats _cat ;
	public Sprite[] _sprite ;
	void Start () 
	{
		// The int range excludes the maximum, so every kind can be chosen, and _sprite needs one
		// entry per kind.
		_cat = (cats) Random.Range(0 , System.Enum.GetNames(typeof(cats)).Length );
		GetComponent<SpriteRenderer>().sprite= _sprite[(int)_cat];
	}

	void Update () {
		if ( transform.position.y > 3 )
			Destroy( gameObject );
	}
}
