/*
 * Builds a three-waypoint Bezier path by hand to check BezierCurveManager's timing, clamping and
 * distance lookups and how its handles follow a moved waypoint. It also checks how many items
 * cls_map gives each map's path.
 */
using UnityEngine;
using Xunit;

public class BezierTests : Play
{
    /// <summary>
    /// Returns a waypoint at world (x, y) with a Left handle child at local x -1 and then a Right
    /// one at +1, so GetChild(1) is the Right handle.
    /// </summary>
    static GameObject Waypoint(Transform path, float x, float y)
    {
        GameObject point = new GameObject("point");
        point.transform.parent = path;
        point.transform.position = new Vector3(x, y);
        point.AddComponent<BezierWaypoint>();
        foreach (BezierControlPointSide side in new[] { BezierControlPointSide.Left, BezierControlPointSide.Right })
        {
            GameObject handle = new GameObject(side.ToString());
            handle.transform.parent = point.transform;
            handle.transform.localPosition = new Vector3(side == BezierControlPointSide.Left ? -1 : 1, 0);
            handle.AddComponent<BezierControlPoint>().side = side;
        }
        return point;
    }

    [Fact]
    public void FastEnemyPathRunsThroughEveryWaypointAndFollowsMovedOnes()
    {
        GameObject path = new GameObject("path");
        BezierCurveManager curve = path.AddComponent<BezierCurveManager>();
        curve.SecondsForFullLoop = 2;
        Waypoint(path.transform, 0, 0);
        GameObject middle = Waypoint(path.transform, 3, 2);
        Waypoint(path.transform, 6, 0);
        IBezierCurveManager manager = path.GetComponent(typeof(IBezierCurveManager)) as IBezierCurveManager;

        // With three waypoints and a two-second loop, the waypoints are reached one second apart,
        // and times past the end clamp to the last one, as time 5 gives (6, 0).
        Assert.Equal(new Vector3(0, 0), manager.GetPositionAtTime(0));
        Assert.Equal(new Vector3(3, 2), manager.GetPositionAtTime(1));
        Assert.Equal(new Vector3(6, 0), manager.GetPositionAtTime(2));
        Assert.Equal(new Vector3(6, 0), manager.GetPositionAtTime(5));
        Vector3 quarter = manager.GetPositionAtTime(0.5f);
        Assert.True(quarter.x > 0 && quarter.x < 3 && quarter.y > 0);

        middle.transform.position = new Vector3(3, -2);
        Assert.Equal(new Vector3(3, -2), manager.GetPositionAtTime(1));
        // Handles are relative to their waypoint, so they move with it.
        Assert.Equal(new Vector3(4, -2), middle.transform.GetChild(1).position);

        // Distance is measured along the curve from the point at the given time, so zero distance
        // gives that same point.
        Assert.Equal(manager.GetPositionAtTime(1), manager.GetPositionAtDistance(0, 1));
        Vector3 on = manager.GetPositionAtDistance(0.5f, 1);
        // Half a unit along the bend: a little less in a straight line.
        Assert.InRange((on - manager.GetPositionAtTime(1)).magnitude, 0.45f, 0.5f);
        // A distance longer than what is left of the path clamps to the last waypoint.
        Assert.Equal(new Vector3(6, 0), manager.GetPositionAtDistance(100, 1));
    }

    [Fact]
    public void MapsOneToFourHoldEightyItemsAndOthersSixty()
    {
        foreach (int map in new[] { 1, 2, 3, 4 }) Assert.Equal(80, cls_map.total_item_in_path(map));
        foreach (int map in new[] { 0, 5, 6, 7 }) Assert.Equal(60, cls_map.total_item_in_path(map));
    }
}
