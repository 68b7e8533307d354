using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A curve through its child waypoints, in order: each segment is a cubic Bezier from a waypoint,
/// past its right control point and the next one's left control point, to that next waypoint.
/// Positions are read when asked, so moved waypoints are followed.
/// </summary>
public class BezierCurveManager : MonoBehaviour, IBezierCurveManager {

	/// <summary>
	/// Seconds to travel the whole curve; each segment takes an equal share.
	/// </summary>
	public float SecondsForFullLoop = 1;

	/// <summary>
	/// Steps per segment when measuring distance along the curve.
	/// </summary>
	const int _steps = 100;

	List<IBezierWaypoint> Waypoints ()
	{
		List<IBezierWaypoint> _list = new List<IBezierWaypoint>();
		for (int i = 0; i < transform.childCount; i++)
		{
			IBezierWaypoint _point = transform.GetChild(i).GetComponent(typeof(IBezierWaypoint)) as IBezierWaypoint;
			if (_point != null)
				_list.Add(_point);
		}
		return _list;
	}

	public Vector3 GetPositionAtTime (float time)
	{
		List<IBezierWaypoint> _points = Waypoints();
		if (_points.Count == 0)
			return transform.position;
		if (_points.Count == 1)
			return _points[0].CurrentPosition;
		float _t = Mathf.Clamp01(time / SecondsForFullLoop) * (_points.Count - 1);
		int _segment = Mathf.Min((int)_t, _points.Count - 2);
		IBezierWaypoint _start = _points[_segment];
		IBezierWaypoint _end = _points[_segment + 1];
		return Cubic(_start.CurrentPosition, _start.CurrentPosition + _start.RightPoint.CurrentPosition,
		             _end.CurrentPosition + _end.LeftPoint.CurrentPosition, _end.CurrentPosition, _t - _segment);
	}

	/// <summary>
	/// Walks on from the point at time until distance has been covered along the curve, or it ends.
	/// </summary>
	public Vector3 GetPositionAtDistance (float distance, float time)
	{
		float _step = SecondsForFullLoop / (_steps * Mathf.Max(1, Waypoints().Count - 1));
		Vector3 _position = GetPositionAtTime(time);
		while (distance > 0 && time < SecondsForFullLoop)
		{
			time += _step;
			Vector3 _next = GetPositionAtTime(time);
			float _length = (_next - _position).magnitude;
			if (_length >= distance)
				return _position + (_next - _position) * (distance / _length);
			distance -= _length;
			_position = _next;
		}
		return _position;
	}

	static Vector3 Cubic (Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float u = 1 - t;
		return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
	}

}
