/*
 * Arms a combo button and, when it is clicked, fires a burst of ship bullets. Enable_Combo adds an
 * effect child, tints the sprite white and spins it, and sets _enable. A click on the armed button
 * clears the game's combo flag, spins the button, and starts Instance_Bullet_Ship on a 0.3 s
 * repeat. After one second it removes the effect and restores rotation, scale and the grey tint.
 */
using UnityEngine;
using System.Collections;

public class cls_btn_combo : MonoBehaviour {
	public GameObject _bullet_ship ;
	private GameObject _go_gun_ship ;
	public GameObject _effect ;
	private bool _enable ;
	private SpriteRenderer _sprite ;
	void Start () 
	{
		_go_gun_ship = GameObject.Find("pos_gun");
		_sprite = GetComponentInChildren<SpriteRenderer>();
		_sprite.color = Color.grey;
	}

	/// <summary>
	/// Unity runs this as a coroutine because it returns IEnumerator. _enable is cleared at once,
	/// so clicks during the burst do nothing.
	/// </summary>
	private IEnumerator OnMouseUpAsButton()
	{
		if ( _enable )
		{
			FindObjectOfType<cls_singleton_game>()._combo = false ;
			_enable = false ;
			_sprite.color = Color.white;
			TweenRotation _tween_ro = gameObject.AddComponent<TweenRotation>();
			_tween_ro.from = Vector3.zero ;
			_tween_ro.to = Vector3.forward * -360 ;
			_tween_ro.duration = 1 ;
			_tween_ro.style = UITweener.Style.PingPong ;
			_tween_ro.ignoreTimeScale = false ;
			// The tween is removed after 1 s, matching the wait below, after which the rotation is
			// reset by hand.
			Destroy( _tween_ro , 1 );
			// With no initial delay, the first bullet is fired on the click itself.
			InvokeRepeating("Instance_Bullet_Ship" , 0 , 0.3f );
			yield return new WaitForSeconds(1);
			// Removes the particle effect that Enable_Combo attached as a child.
			if (transform.GetComponentInChildren<ParticleAnimator>().gameObject )
				Destroy(  transform.GetComponentInChildren<ParticleAnimator>().gameObject );
			_sprite.transform.localRotation = Quaternion.Euler( Vector3.zero );
			transform.localRotation = Quaternion.Euler( Vector3.zero );
			transform.localScale = Vector3.one ;
			_sprite.color = Color.grey;
		}
	}

	private void Enable_Combo()
	{
		_enable = true ;
		GameObject _go_effect = NGUITools.AddChild(gameObject , _effect );
		_go_effect.transform.localPosition += new Vector3( 0 , 0 , -0.02f );
		_sprite.color = Color.white ;
		// This spin runs on the sprite child rather than the button, and its tween is removed
		// after 3 seconds.
		TweenRotation _tween_ro = _sprite.gameObject.AddComponent<TweenRotation>();
		_tween_ro.from = Vector3.zero ;
		_tween_ro.to = Vector3.up * -360 ;
		_tween_ro.duration = 1 ;
		_tween_ro.style = UITweener.Style.PingPong ;
		_tween_ro.ignoreTimeScale = false ;
		Destroy( _tween_ro , 3 );
	}

	/// <summary>
	/// The count persists between repeated invokes and limits the burst length.
	/// </summary>
	private int _count_bullet ;
	private void Instance_Bullet_Ship()
	{
		_count_bullet ++ ;
		GameObject _go = Instantiate(_bullet_ship , _go_gun_ship.transform.position + Vector3.right *0.1f , 
		                             Quaternion.identity)as GameObject ;
		// _parent is set before the bullet's Start runs, and the bullet needs it there to parent
		// itself to the gun.
		_go.GetComponent<cls_bullet_player>()._parent = _go_gun_ship ;
		// Cancels once the count passes 15. That gives 16 bullets, fired from 0 s to 4.5 s, and
		// resets the count for the next combo.
		if ( _count_bullet > 15 )
		{
			CancelInvoke("Instance_Bullet_Ship");
			_count_bullet = 0 ;
		}
	}
}
