/*
 * Keeps traffic off the points just ahead of the user vehicle. On every LaneChanged from the
 * finder on the same object, it frees its old reservations and claims the free points from the
 * current point onward. When the lane or connector itself changes, it also announces the lane's
 * traffic light and the first forced-stop connector. Reservations are marked by writing this
 * component's id into each point's reservationID, where 0 means free.
 */
using System;
using System.Collections.Generic;
using SMKcerberusSRA;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// Reserves the lane points just ahead of the user vehicle so traffic does not drive into it, and
/// tells of the forced stop or traffic light at the end of the user's lane.
/// </summary>
public class JALTALORPlayerReservePoints : MonoBehaviour
{
    public int pointsAhead = 3;
    public bool AllowedReserveAfterPriority;

    /// <summary>
    /// The points this component has claimed, so they can be released.
    /// </summary>
    private readonly List<TSPoints> _reserved = new List<TSPoints>();
    private JALTALORTrafficPlayerFinder _finder;

    public event EventHandler<StopConnectorEventArgs> StopConnectorFound;
    public event EventHandler<TrafficLightEventArgs> TrafficLightFound;

    public int Id => GetInstanceID();

    private void Awake()
    {
        _finder = GetComponent<JALTALORTrafficPlayerFinder>();
        // Requires a JALTALORTrafficPlayerFinder on the same object.
        _finder.LaneChanged += OnLaneChanged;
    }

    private void OnLaneChanged(object sender, LaneChangedEventArgs args)
    {
        // Old reservations are freed before new ones are taken.
        UnReserve();
        TSLaneInfo lane = _finder.Manager.lanes[args.Lane];
        TSPoints[] points = args.Connector == -1 ? lane.points : lane.connectors[args.Connector].points;
        // Claims up to pointsAhead points, stopping at the array's end. For example, Point 4 with
        // 3 ahead covers 4, 5 and 6.
        for (int i = args.Point; i < points.Length && i < args.Point + pointsAhead; i++)
        {
            // Points held by someone else are left alone and are not recorded.
            if (points[i].reservationID == 0)
            {
                points[i].reservationID = Id;
                _reserved.Add(points[i]);
            }
        }
        // A new point on the same lane or connector only moves the reservations; nothing is
        // announced again.
        if (args.Lane == args.PreviousLane && args.Connector == args.PreviousConnector)
        {
            return;
        }
        if (ObjectUtil.IsNotNull(lane.trafficLight))
        {
            TrafficLightFound?.Invoke(this, new TrafficLightEventArgs { TrafficLight = lane.trafficLight });
        }
        foreach (TSLaneConnector connector in lane.connectors)
        {
            // Only the first forced-stop connector that has points is reported.
            if (connector.userForcedStop && connector.points.Length > 0)
            {
                StopConnectorFound?.Invoke(this, new StopConnectorEventArgs { Point = connector.points[0] });
                break;
            }
        }
    }

    /// <summary>
    /// Frees the reservations at once, then waits one frame.
    /// </summary>
    public IEnumerator<float> UnReservePointsImmediate()
    {
        UnReserve();
        yield return CoroutineUtils.WaitForTheNextFrame();
    }

    private void UnReserve()
    {
        foreach (TSPoints point in _reserved)
        {
            // Releases only the points still holding this id.
            if (point.reservationID == Id)
            {
                point.reservationID = 0;
            }
        }
        _reserved.Clear();
    }
}
