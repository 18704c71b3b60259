// Stand-in for iTS: keeps a pool of traffic cars, "amount" of them active on the lanes around the spawner, far ones, those at a dead end and those within closerRange of where the spawner (the student's car) is put parked.
using UnityEngine;

/// <summary>
/// Cars registered through AddTrafficCar are parked by RemoveCar when they report a dead end, so a
/// parked car is one whose trafficCarsFarIndexes entry is set and whose object is inactive. At most
/// once per refreshTime, Update parks active cars that are beyond the squared limit or over amount,
/// then gives up to carsCheckedPerFrame parked cars to PlaceFarCar. PlaceFarCar draws up to ten
/// random lane points and sets the car's navigator on the first one that is free and in range.
/// LateUpdate parks nearby cars when the spawner first appears or jumps.
/// </summary>
public class TSTrafficSpawner : MonoBehaviour
{
    public TSMainManager manager;
    public bool initializeOnStart = true;
    public bool close;
    public int totalAmountOfCars;
    public int amount;
    public float maxDistance = 200f;
    public float offset = 20f;
    public float closerRange = 30f;
    public float refreshTime = 0.5f;
    public Vector3 unusedCarsPosition;
    public bool respawnIfUpSideDown;
    public float respawnUpSideDownTime;
    public float respawnAltitude;
    public bool disableMultiThreading;
    public Vector3 globalPointOffset;
    public int carsCheckedPerFrame = 10;
    public float initialNotSpawningRadius;
    public bool weHaveEventTriggers;
    public TSEventTrigger[] eventTriggers = new TSEventTrigger[0];
    public TSTrafficAI[] trafficCars = new TSTrafficAI[0];
    public Transform[] trafficCarsTransform = new Transform[0];
    public bool[] trafficCarsFarIndexes = new bool[0];
    public Vector3[] trafficCarsPositions = new Vector3[0];
    public TSTrafficVolume[] trafficVolumes;

    protected Transform trafficCarsParent;
    protected float maxDistanceSQRMax;
    protected float maxDistanceSQRMin;
    protected Vector3 myPosition;
    protected int currentVolume = -1;
    protected int _totalFarCars;

    private int _carsAdded;
    private bool _initialized;
    private float _nextRefresh;
    private Vector3? _standing;

    public int Amount
    {
        get => amount;
        set => amount = value;
    }

    public TSTrafficAI[] TrafficCars => trafficCars;

    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDestroy()
    {
        close = true;
    }

    public void InitializeMe()
    {
        trafficCarsParent = new GameObject("TrafficCars").transform;
        _carsAdded = 0;
        AddCarsStart();
    }

    protected virtual void AddCarsStart()
    {
        Initialize();
    }

    protected void Initialize()
    {
        _initialized = true;
    }

    public virtual GameObject InstantiateVehicle(GameObject gameObject)
    {
        return Instantiate(gameObject, trafficCarsParent);
    }

    protected virtual void InitializeVehicle(ref GameObject car)
    {
    }

    protected void AddTrafficCar(ref TSTrafficAI car)
    {
        int index = _carsAdded;
        trafficCars[index] = car;
        trafficCarsTransform[index] = car.transform;
        car.DeadEndLaneReached += _ => RemoveCar(index);
        _carsAdded++;
    }

    protected void AssignCarToEvenTrigger(TSTrafficAI car, int index)
    {
    }

    protected Bounds CarSize(GameObject car)
    {
        TSTrafficAI ai = car.GetComponent<TSTrafficAI>();
        return new Bounds(car.transform.position, new Vector3(ai.carWidth, ai.carHeight, ai.carDepth));
    }

    protected bool CheckTrafficVolume(out int volume, Vector3 position)
    {
        volume = -1;
        if (trafficVolumes == null || trafficVolumes.Length == 0)
        {
            return true;
        }
        volume = System.Array.FindIndex(trafficVolumes, v => v.Contains(position));
        return volume != -1;
    }

    /// <summary>
    /// A far car that nothing has placed on the road since it was parked.
    /// </summary>
    private bool Parked(int carIndex) => trafficCarsFarIndexes[carIndex] && !trafficCars[carIndex].gameObject.activeSelf;

    public int GetNextCarFarIndexNotPedestrian()
    {
        for (int i = 0; i < trafficCars.Length; i++)
        {
            if (Parked(i) && trafficCars[i].myVehicleType != TSLaneInfo.VehicleType.pedestrian)
            {
                return i;
            }
        }
        return -1;
    }

    protected virtual void RemoveCar(int carIndex)
    {
        TSNavigation nav = trafficCars[carIndex].NavigateToWaypoints;
        if (nav != null && nav.lanes != null)
        {
            nav.UnreserveAll(true, true);
        }
        trafficCars[carIndex].Enable(false);
        if (!trafficCarsFarIndexes[carIndex])
        {
            trafficCarsFarIndexes[carIndex] = true;
            _totalFarCars++;
        }
    }

    /// <summary>
    /// Every refreshTime, parks cars gone past maxDistance + offset and brings the active count to
    /// amount: extra cars are parked, missing ones are placed on free lane points between
    /// closerRange and maxDistance - offset.
    /// </summary>
    protected virtual void Update()
    {
        if (!_initialized || close || Time.time < _nextRefresh)
        {
            return;
        }
        _nextRefresh = Time.time + refreshTime;
        myPosition = transform.position;
        int active = 0;
        for (int i = 0; i < trafficCars.Length; i++)
        {
            if (trafficCarsFarIndexes[i])
            {
                continue;
            }
            if ((trafficCarsTransform[i].position - myPosition).sqrMagnitude > maxDistanceSQRMax || active >= amount)
            {
                RemoveCar(i);
                continue;
            }
            active++;
        }
        for (int i = 0, tries = 0; i < trafficCars.Length && active < amount && tries < carsCheckedPerFrame; i++)
        {
            if (Parked(i))
            {
                tries++;
                active += PlaceFarCar(i) ? 1 : 0;
            }
        }
    }

    /// <summary>
    /// Where the spawner first stands and wherever it is put later (further than closerRange from
    /// where it stood the frame before), the cars it placed within closerRange of it are parked, to
    /// be placed again farther.
    /// </summary>
    private void LateUpdate()
    {
        if (!_initialized || close)
        {
            return;
        }
        Vector3 position = transform.position;
        bool put = !_standing.HasValue || (position - _standing.Value).sqrMagnitude > closerRange * closerRange;
        _standing = position;
        for (int i = 0; put && i < trafficCars.Length; i++)
        {
            if (!trafficCarsFarIndexes[i] && (trafficCarsTransform[i].position - position).sqrMagnitude < closerRange * closerRange)
            {
                RemoveCar(i);
            }
        }
    }

    private bool PlaceFarCar(int carIndex)
    {
        TSTrafficAI car = trafficCars[carIndex];
        TSLaneInfo[] lanes = manager.lanes;
        for (int attempt = 0; attempt < 10 && lanes.Length > 0; attempt++)
        {
            int laneIndex = Random.Range(0, lanes.Length);
            TSLaneInfo lane = lanes[laneIndex];
            int pointIndex = Random.Range(0, lane.points.Length - 1);
            if ((lane.vehicleType & car.myVehicleType) == 0 || pointIndex < 0 || lane.points[pointIndex].reservationID != 0)
            {
                continue;
            }
            Vector3 position = lane.points[pointIndex].point + globalPointOffset;
            float sqrDistance = (position - myPosition).sqrMagnitude;
            if (sqrDistance < closerRange * closerRange || sqrDistance > maxDistanceSQRMin || !CheckTrafficVolume(out _, position))
            {
                continue;
            }
            GameObject go = car.gameObject;
            go.SetActive(true);
            InitializeVehicle(ref go);
            TSNavigation nav = car.NavigateToWaypoints;
            nav.lanes = lanes;
            nav.currentLane = nav.lastLaneIndex = laneIndex;
            nav.waypoints = nav.lastWaypoints = lane.points;
            nav.currentWaypoint = nav.currentWaypointOnCar = pointIndex + 1;
            nav.SetCarOccupationLength();
            nav.AddNextTrackToPath();
            nav.GetLaneMaxSpeed();
            lane.totalOcupation += Mathf.Round(nav.CarOcupationLenght / lane.totalDistance * 100);
            nav.AddOcupiedLane(laneIndex);
            car.transform.position = position;
            car.transform.rotation = Quaternion.LookRotation(lane.points[pointIndex + 1].point - lane.points[pointIndex].point);
            car.fullStop = false;
            car.Enable(true);
            trafficCarsFarIndexes[carIndex] = false;
            _totalFarCars--;
            return true;
        }
        return false;
    }
}
