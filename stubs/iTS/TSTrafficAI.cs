// Stand-in for iTS: a traffic car that drives along its navigator's waypoints at the lane's speed, waiting while another vehicle is right ahead of it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public TSLaneInfo.VehicleType myVehicleType = TSLaneInfo.VehicleType.light;
    public List<Transform> players = new List<Transform>();
    public List<float> brakeSpeeds = new List<float>();
    public Transform[] frontWheels = new Transform[0];
    public bool fullStop;
    public bool ForcedRespawn;
    public Action OnFarRange;
    public float _maxCarSpeed = 50f;
    public int previousWaypointCurve;
    public int nextPathIndex;
    public int lane;
    public float segDistance;
    public float carDepth = 4f;
    public float carWidth = 2f;
    public float carHeight = 1.5f;
    public TSPoints currenPoint;
    public TSLaneConnector currentConnector;

    public event Action<object> DeadEndLaneReached;

    public float MaxCarSpeed => _maxCarSpeed;

    public float CarSpeed { get; protected set; }

    public TSNavigation NavigateToWaypoints => GetComponent<TSNavigation>();

    /// <summary>
    /// Starts driving at its lane's speed.
    /// </summary>
    public void InitializeMe()
    {
        fullStop = false;
        NavigateToWaypoints.GetLaneMaxSpeed();
    }

    public void Pause()
    {
        fullStop = true;
    }

    public virtual void Enable(bool enable)
    {
        enabled = enable;
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Whether another vehicle's body (a solid collider with a rigidbody) lies ahead within the
    /// car's length and 3 m.
    /// </summary>
    private bool VehicleAhead()
    {
        return Physics.Raycast(new Ray(transform.position + Vector3.up * 0.5f, transform.forward), out RaycastHit hit, carDepth + 3f, ~0, QueryTriggerInteraction.Ignore)
            && hit.collider.attachedRigidbody != null;
    }

    protected virtual void Update()
    {
        TSNavigation nav = NavigateToWaypoints;
        CarSpeed = fullStop || nav == null || nav.waypoints == null || VehicleAhead() ? 0 : nav.currentMaxSpeed;
        float step = CarSpeed / 3.6f * Time.deltaTime;
        while (step > 0)
        {
            Vector3 toPoint = nav.waypoints[nav.currentWaypoint].point - transform.position;
            if (toPoint.magnitude > step)
            {
                transform.rotation = Quaternion.LookRotation(toPoint);
                transform.position += toPoint.normalized * step;
                return;
            }
            transform.position += toPoint;
            step -= toPoint.magnitude;
            if (!nav.NextWaypoint())
            {
                fullStop = true;
                CarSpeed = 0;
                DeadEndLaneReached?.Invoke(this);
                return;
            }
        }
    }
}
