// Stand-in for iTS: the lane network (lanes, their points, connectors with their direction, priority and stops, and lights) of a scene.
using System.Collections.Generic;
using UnityEngine;

public class TSMainManager : MonoBehaviour
{
    public TSLaneInfo[] lanes = new TSLaneInfo[0];
    public List<string> vehicleTypePresets = new List<string>();
}

public class TSLaneInfo
{
    [System.Flags]
    public enum VehicleType
    {
        light = 1,
        medium = 2,
        heavy = 4,
        bus = 8,
        train = 16,
        pedestrian = 32,
        all = ~0
    }

    public TSPoints[] points = new TSPoints[0];
    public TSLaneConnector[] connectors = new TSLaneConnector[0];
    public List<Vector3> middlePoints = new List<Vector3>();
    public VehicleType vehicleType = VehicleType.all;
    public float maxSpeed = 50f;
    public float localizedMaxSpeed = 50f;
    public float totalOcupation;
    public float trafficDensity = 1f;
    public int laneLinkLeft = -1;
    public int laneLinkRight = -1;
    public TSTrafficLight trafficLight;

    public Vector3 StartingPoint => points[0].point;

    public float totalDistance
    {
        get
        {
            float distance = 0;
            foreach (var p in points)
            {
                distance += p.distanceToNextPoint;
            }
            return distance;
        }
    }
}

public class TSPoints
{
    public Vector3 point;
    public float distanceToNextPoint;
    public int reservationID;
    public TSTrafficAI carwhoReserved;
    public TSPoints[] otherConnectorsPoints = new TSPoints[0];
}

public class TSLaneConnector
{
    public enum Direction
    {
        Left,
        Right,
        Straight
    }

    public Direction direction;
    public int priority;
    public bool connectorReservedByTrafficLight;
    public bool userForcedStop;
    public int nextLane;
    public TSPoints[] points = new TSPoints[0];
}
