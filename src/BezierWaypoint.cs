using UnityEngine;

/// <summary>
/// A point the curve passes through, with its left and right BezierControlPoint children.
/// </summary>
public class BezierWaypoint : MonoBehaviour, IBezierWaypoint
{

	public IBezierControlPoint LeftPoint
	{
		get { return Point(BezierControlPointSide.Left); }
	}

	public IBezierControlPoint RightPoint
	{
		get { return Point(BezierControlPointSide.Right); }
	}

	public Vector3 CurrentPosition
	{
		get { return transform.position; }
	}

	IBezierControlPoint Point(BezierControlPointSide _side)
	{
		foreach (BezierControlPoint _point in GetComponentsInChildren<BezierControlPoint>())
		{
			if (_point.Side == _side)
				return _point;
		}
		return null;
	}

}
