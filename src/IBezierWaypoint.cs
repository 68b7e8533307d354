using UnityEngine;

/// <summary>
/// Public interface for a BezierWaypoint
/// Exposes the LeftPoint, RightPoint and CurrentPosition
/// </summary>
public interface IBezierWaypoint
{

	/// <summary>
	/// Returns the Waypoint's left hand ControlPoint
	/// </summary>
	IBezierControlPoint LeftPoint { get; }

	/// <summary>
	/// Returns the Waypoint's right hand ControlPoint
	/// </summary>
	IBezierControlPoint RightPoint { get; }

	/// <summary>
	/// Returns the current position of the Waypoint
	/// </summary>
	Vector3 CurrentPosition { get; }

}
