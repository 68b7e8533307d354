using UnityEngine;

/// <summary>
/// The different sides a BezierControlPoint can be on
/// </summary>
public enum BezierControlPointSide
{
	/// <summary>
	/// None is the first member, so a default or unset side reads as None rather than Left.
	/// </summary>
	None,
	Left,
	Right
}

/// <summary>
/// Definition for a BezierControlPoint.
/// Exposes the Side and CurrentPosition properties.
/// </summary>
public interface IBezierControlPoint
{

	/// <summary>
	/// Return the side which the ControlPoint is on
	/// </summary>
	BezierControlPointSide Side { get; }

	/// <summary>
	/// Returns or sets the current position of the ControlPoint relative to the Waypoint it is attached to
	/// </summary>
	Vector3 CurrentPosition {get; set;}

}

/// <summary>
/// A handle of a BezierWaypoint, kept as a child of it.
/// </summary>
public class BezierControlPoint : MonoBehaviour, IBezierControlPoint
{

	public BezierControlPointSide side;

	public BezierControlPointSide Side
	{
		get { return side; }
	}

	public Vector3 CurrentPosition
	{
		get { return transform.position - transform.parent.position; }
		set { transform.position = transform.parent.position + value; }
	}

}
