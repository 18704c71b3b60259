/*
 * Locates the user vehicle on a TSMainManager's lane network every frame. Find scans the points of
 * every lane and connector for the nearest one, steps one point ahead when that point is behind
 * the vehicle, and records the distance to it. When the lane, connector or point differs from the
 * last one stored, it stores the new values and returns them with the previous lane and connector
 * and the travel direction. Update raises LaneChanged with that change; VehicleRespawn raises
 * ForcedLaneUpdating instead. Nothing happens until Initialize provides the manager.
 */
using System;
using SMKcerberusSRA;
using UnityEngine;

/// <summary>
/// Follows the user vehicle on the lane network: the lane or connector and the point it heads to,
/// and the distance to that point; each new point raises LaneChanged.
/// </summary>
public class JALTALORTrafficPlayerFinder : MonoBehaviour
{
    /// <summary>
    /// The last lane, point and connector reported; a connector of -1 means the lane's own points.
    /// </summary>
    public int laneFound;
    public int pointFound;
    public int connectorFound = -1;


    public event EventHandler<LaneChangedEventArgs> LaneChanged;
    public event Action<LaneChangedEventArgs> ForcedLaneUpdating;

    public TSMainManager Manager { get; private set; }

    /// <summary>
    /// Stays infinite until a point has been found.
    /// </summary>
    public float CurrentDistanceToPoint { get; private set; } = float.PositiveInfinity;

    public void Initialize(TSMainManager manager)
    {
        Manager = manager;
    }

    public void VehicleRespawn()
    {
        // Find stores the new values, so the next Update does not raise LaneChanged for the same
        // point.
        LaneChangedEventArgs args = Find();
        if (args != null)
        {
            ForcedLaneUpdating?.Invoke(args);
        }
    }

    private void Update()
    {
        LaneChangedEventArgs args = Find();
        if (args != null)
        {
            LaneChanged?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Takes the nearest lane or connector point, or the one after it when it is already behind
    /// the vehicle; returns the change, or null when the point is the same.
    /// </summary>
    private LaneChangedEventArgs Find()
    {
        if (ObjectUtil.IsNull(Manager) || Manager.lanes == null)
        {
            return null;
        }
        Vector3 position = transform.position;
        // Squared distances are compared, which picks the same point as true distances.
        float best = float.PositiveInfinity;
        int lane = -1, connector = -1, point = -1;
        for (int l = 0; l < Manager.lanes.Length; l++)
        {
            Nearest(Manager.lanes[l].points, l, -1, position, ref best, ref lane, ref connector, ref point);
            for (int c = 0; c < Manager.lanes[l].connectors.Length; c++)
            {
                Nearest(Manager.lanes[l].connectors[c].points, l, c, position, ref best, ref lane, ref connector, ref point);
            }
        }
        if (lane == -1)
        {
            return null;
        }
        TSPoints[] points = connector == -1 ? Manager.lanes[lane].points : Manager.lanes[lane].connectors[connector].points;
        // A nearest point behind the vehicle's facing is taken as already passed. The last point
        // of an array is kept even when it is behind.
        if (point + 1 < points.Length && Vector3.Dot(points[point].point - position, transform.forward) < 0)
        {
            point++;
        }
        // Updated on every call, even when the point has not changed.
        CurrentDistanceToPoint = (points[point].point - position).magnitude;
        if (lane == laneFound && connector == connectorFound && point == pointFound)
        {
            return null;
        }
        // The lane direction runs from the previous point to the next, clamped at the ends.
        // LaneDirection is 1 when the vehicle faces along the point order and -1 when it faces
        // against it.
        Vector3 laneForward = points[Mathf.Min(point + 1, points.Length - 1)].point - points[Mathf.Max(point - 1, 0)].point;
        var args = new LaneChangedEventArgs
        {
            Lane = lane, Connector = connector, Point = point, PreviousLane = laneFound, PreviousConnector = connectorFound,
            LaneDirection = Vector3.Dot(laneForward, transform.forward) >= 0 ? 1 : -1
        };
        laneFound = lane;
        connectorFound = connector;
        pointFound = point;
        return args;
    }

    private static void Nearest(TSPoints[] points, int l, int c, Vector3 position, ref float best, ref int lane, ref int connector, ref int point)
    {
        for (int p = 0; p < points.Length; p++)
        {
            float distance = (points[p].point - position).sqrMagnitude;
            // Strict comparison keeps the first point met on ties: lower lanes first, and a lane's
            // points before its connectors.
            if (distance < best)
            {
                best = distance;
                lane = l;
                connector = c;
                point = p;
            }
        }
    }
}
