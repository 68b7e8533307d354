// Stand-in for the NGUI plug-in (tweens, UILabel, UIGrid, SpringPanel, NGUITools.AddChild and
// UICamera's OnClick), written from what this project's scripts call; not NGUI's code.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mElapsed;

	// Enabled again, the tween plays from its start.
	void OnEnable () { mElapsed = 0f; }

	void Update ()
	{
		mElapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = mElapsed - delay;
		if (t < 0f) return;
		float factor = duration > 0f ? t / duration : 1f;

		if (style == Style.Once && factor >= 1f)
		{
			Sample(1f);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			return;
		}
		Sample(style == Style.PingPong ? Mathf.PingPong(factor, 1f) : factor % 1f);
	}

	protected abstract void Sample (float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample (float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample (float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample (float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

/// <summary>Lays its children out in a column, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 0.25f;

	public void Reposition ()
	{
		for (int i = 0; i < transform.childCount; i++)
			transform.GetChild(i).localPosition = new Vector3(0f, -cellHeight * i, 0f);
	}
}

/// <summary>
/// This class is empty in this stub, while NGUI's SpringPanel moves its panel toward a target with
/// spring motion.
/// </summary>
public class SpringPanel : MonoBehaviour { }

public static class NGUITools
{
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

/// <summary>Sends OnClick to the object under the mouse when it is pressed and released there.</summary>
public class UICamera : MonoBehaviour
{
	GameObject mPressed;

	/// <summary>
	/// This stub sends only OnClick, after a press and a release over the same 2D collider, while
	/// NGUI's UICamera also sends events such as OnPress and OnHover.
	/// </summary>
	void Update ()
	{
		if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;
		Collider2D hit = Physics2D.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
		GameObject over = hit == null ? null : hit.gameObject;
		if (Input.GetMouseButtonDown(0)) mPressed = over;
		else if (mPressed != null && mPressed == over) mPressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
