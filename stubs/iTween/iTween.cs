// Stand-in for the iTween plug-in: each call adds a component that animates one property on scaled
// time, every ease linear. Written from what this project's scripts call; not iTween's code.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a component whose Update lerps from a start to an end vector by scaled deltaTime
/// and destroys itself at the end unless looping. Only the x, y, z, time, looptype and scale keys
/// are read; iTween's other options, such as delay and oncomplete, are ignored here.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop, pingPong }
	public enum EaseType { linear }

	enum Kind { Move, Scale, Rotate, Punch }

	Kind kind;
	Vector3 from, to;
	float time, elapsed;
	LoopType loopType;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Vector3 now = target.transform.position;
		Launch(target, Kind.Move, now, Axes(args, now), args);
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch(target, Kind.Scale, target.transform.localScale, (Vector3)args["scale"], args); }
	public static void ScaleFrom (GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, target.transform.localScale, Hash("time", time)); }

	public static void RotateTo (GameObject target, Hashtable args)
	{
		Vector3 now = target.transform.localRotation.eulerAngles;
		Launch(target, Kind.Rotate, now, Axes(args, now), args);
	}
	public static void RotateFrom (GameObject target, Vector3 rotation, float time) { Launch(target, Kind.Rotate, rotation, target.transform.localRotation.eulerAngles, Hash("time", time)); }

	/// <summary>Swings the scale by amount and settles back where it was.</summary>
	public static void PunchScale (GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, target.transform.localScale, amount, Hash("time", time)); }

	static Vector3 Axes (Hashtable args, Vector3 v)
	{
		if (args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	static void Launch (GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.loopType = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.Apply(0f);
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float f = time > 0f ? elapsed / time : 1f;
		if (loopType == LoopType.none && f >= 1f)
		{
			Apply(1f);
			Destroy(this);
			return;
		}
		Apply(loopType == LoopType.pingPong ? Mathf.PingPong(f, 1f) : f % 1f);
	}

	void Apply (float f)
	{
		switch (kind)
		{
			case Kind.Move: transform.position = Vector3.Lerp(from, to, f); break;
			case Kind.Scale: transform.localScale = Vector3.Lerp(from, to, f); break;
			case Kind.Rotate: transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); break;
			case Kind.Punch: transform.localScale = from + to * ((float)Math.Sin(f * Math.PI * 4) * (1f - f)); break;
		}
	}
}
