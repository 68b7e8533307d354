using UnityEngine;

/// <summary>
/// Definition of the BezierCurveManager
/// Exposes a GetPositionAtTime and GetPositionAtDistance method
/// </summary>
public interface IBezierCurveManager {

	/// <summary>
	/// Returns the position along the curve, relative to the input value (between 0 & 1)
	/// </summary>
	/// <param name="time">The time to interpolate</param>
	Vector3 GetPositionAtTime (float time);
	/// <summary>
	/// Takes both a distance and a time; callers must pass both, since the contract gives no
	/// default.
	/// </summary>
	Vector3 GetPositionAtDistance (float distance, float time);

}
