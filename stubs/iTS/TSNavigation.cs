// Stand-in for iTS: a traffic car's route on the lanes (waypoints, next lane, point reservations, lane occupation).
using System.Collections.Generic;
using UnityEngine;

public class TSNavigation : MonoBehaviour
{
    public class TSReservedPoints
    {
        public int point;
        public int lane;
        public int connector;
    }

    public TSLaneInfo[] lanes;
    public TSPoints[] waypoints;
    public TSPoints[] lastWaypoints;
    public int currentLane;
    public int currentWaypoint;
    public int currentWaypointOnCar;
    public int previousWaypointSteer;
    public int lastLane;
    public int lastLaneIndex;
    public int lastConnectorIndex = -1;
    public int selectedConnector;
    public int nextLane = -1;
    public bool wasTravelingOnConnector;
    public bool travelingOnConector;
    public bool starting;
    public Vector3 RelativeWaypointPosition;
    public Vector3 RelativeWaypointPositionOnCar;
    public float relativeWPosMagnitude;
    public float currentMaxSpeed;
    public TSLaneConnector lastSelectedConnector;
    public Queue<TSReservedPoints> reservedPoints = new Queue<TSReservedPoints>();

    private readonly List<int> _ocupiedLanes = new List<int>();

    public float CarOcupationLenght { get; private set; }

    public void SetCarOccupationLength()
    {
        CarOcupationLenght = GetComponent<TSTrafficAI>().carDepth + 1f;
    }

    public void EnableCalculations(bool enable)
    {
    }

    /// <summary>
    /// One step of a set path: a lane, or the connector to take out of it.
    /// </summary>
    public class TSNextLaneSelection
    {
        public int lane;
        public int connector = -1;
        public bool isConnector;

        public TSNextLaneSelection(int lane)
        {
            this.lane = lane;
        }

        public TSNextLaneSelection(int lane, int connector, bool isConnector)
        {
            this.lane = lane;
            this.connector = connector;
            this.isConnector = isConnector;
        }
    }

    private List<TSNextLaneSelection> _path;

    /// <summary>
    /// Follows the path from now on: out of each lane by its connector, ending at the path's last
    /// lane.
    /// </summary>
    public void AddNextTrackToPath(List<TSNextLaneSelection> path)
    {
        _path = path;
        AddNextTrackToPath();
    }

    public void AddNextTrackToPath()
    {
        TSLaneConnector[] connectors = lanes[currentLane].connectors;
        TSNextLaneSelection step = _path?.Find(s => s.isConnector && s.lane == currentLane);
        if (connectors.Length == 0 || (_path != null && step == null))
        {
            nextLane = -1;
            return;
        }
        selectedConnector = step != null ? step.connector : Random.Range(0, connectors.Length);
        lastSelectedConnector = connectors[selectedConnector];
        nextLane = lastSelectedConnector.nextLane;
    }

    public void AddOcupiedLane(int lane)
    {
        _ocupiedLanes.Add(lane);
    }

    public void GetLaneMaxSpeed()
    {
        currentMaxSpeed = Mathf.Min(lanes[currentLane].localizedMaxSpeed, GetComponent<TSTrafficAI>().MaxCarSpeed);
    }

    /// <summary>
    /// Steps to the next waypoint, moving onto the next lane at the end of the current one.
    /// Returns false at a dead end.
    /// </summary>
    public bool NextWaypoint()
    {
        if (currentWaypoint + 1 < waypoints.Length)
        {
            currentWaypoint++;
            currentWaypointOnCar = currentWaypoint;
            return true;
        }
        if (nextLane < 0)
        {
            return false;
        }
        UnreserveAll(true, true);
        lastLane = lastLaneIndex = currentLane;
        lastWaypoints = waypoints;
        currentLane = nextLane;
        waypoints = lanes[currentLane].points;
        currentWaypoint = currentWaypointOnCar = 0;
        lanes[currentLane].totalOcupation += Mathf.Round(CarOcupationLenght / lanes[currentLane].totalDistance * 100);
        AddOcupiedLane(currentLane);
        AddNextTrackToPath();
        GetLaneMaxSpeed();
        return true;
    }

    public void UnreserveAll(bool points, bool ocupiedLanes)
    {
        while (points && reservedPoints.Count > 0)
        {
            TSReservedPoints reserved = reservedPoints.Dequeue();
            lanes[reserved.lane].points[reserved.point].reservationID = 0;
            lanes[reserved.lane].points[reserved.point].carwhoReserved = null;
        }
        if (!ocupiedLanes)
        {
            return;
        }
        foreach (int lane in _ocupiedLanes)
        {
            lanes[lane].totalOcupation = Mathf.Max(0, lanes[lane].totalOcupation - Mathf.Round(CarOcupationLenght / lanes[lane].totalDistance * 100));
        }
        _ocupiedLanes.Clear();
    }
}
