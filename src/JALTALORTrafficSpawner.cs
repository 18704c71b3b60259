/*
 * Extends the base traffic spawner so that traffic is built from a list of vehicle objects handed
 * over by the caller, not spawned on start, and creates vehicles through a dependency-injection
 * container when one is set. A caller applies settings with SetSettings and then calls
 * InitializeMe with the vehicle list. AddCarsStart gives every listed vehicle a slot in the car
 * arrays. It places the vehicle on a random free stretch of lane when the vehicle passes the
 * distance, volume, type, occupancy and reservation checks, and otherwise parks it disabled at
 * unusedCarsPosition. Update runs only between InitializeMe and OnDestroy, and OnDestroy tears
 * down the car arrays and the lane graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UnityEngine;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;

public class JALTALORTrafficSpawner : TSTrafficSpawner
{
    /// <summary>
    /// Inspector-editable pairing of a vehicle id with a percentage share in the 0 to 100 range.
    /// </summary>
    [Serializable]
    public class AIVehicleProportion
    {
        public VehicleFactory.TrafficVehicleInfo.Id Id;
        [Tooltip("La suma de las proporciones no debe superar 100")]
        [Range(0, 100)]
        public int Proportion;
    }

    /// <summary>
    /// Backing field for Container; when it is non-null and initializeOnStart is off,
    /// InstantiateVehicle creates vehicles through it.
    /// </summary>
    private DiContainer _container;

    public DiContainer Container { get => _container; set => _container = value; }

    /// <summary>
    /// Vehicle objects given to InitializeMe; AddCarsStart sizes every car array from their count
    /// and uses each entry itself as the car, without cloning it.
    /// </summary>
    private List<GameObject> _vehiclestoSpawn;
    /// <summary>
    /// Gates Update; it is true only from the end of InitializeMe until OnDestroy.
    /// </summary>
    private bool _isReadyTrafficService = false;

    protected override void OnEnable()
    {
        // Forces the list-based spawn path before the base enable logic runs, so AddCarsStart
        // skips the base spawn and InstantiateVehicle may use the container.
        initializeOnStart = false;
        close = false;
        base.OnEnable();
    }

    protected override void OnDestroy()
    {
        // Runs the base teardown first, then drops the car arrays and dismantles the shared lane
        // graph from the innermost connector points outwards; afterwards manager.lanes and
        // vehicleTypePresets are null for anything that still reads them.
        base.OnDestroy();
        trafficCars = null;
        trafficCarsTransform = null;
        trafficCarsFarIndexes = null;
        trafficCarsPositions = null;
        trafficVolumes = null;
        manager.vehicleTypePresets.Clear();
        manager.vehicleTypePresets = null;
        for (int i = 0; i < manager.lanes.Length; i++)
        {
            manager.lanes[i].connectors = null;
            for (int j = 0; j < manager.lanes[i].points.Length; j++)
            {
                for (int k = 0; k < manager.lanes[i].points[j].otherConnectorsPoints.Length; k++)
                {
                    manager.lanes[i].points[j].otherConnectorsPoints[k] = null;
                }
                manager.lanes[i].points[j].otherConnectorsPoints = null;
            }
            manager.lanes[i].points = null;
            manager.lanes[i].middlePoints.Clear();
            manager.lanes[i].middlePoints = null;
            manager.lanes[i] = null;
        }
        manager.lanes = null;
        // Stops Update from calling into base state that has just been emptied.
        _isReadyTrafficService = false;
    }

    /// <summary>
    /// The list is stored first because AddCarsStart reads it to size the car arrays.
    /// </summary>
    public void InitializeMe(List<GameObject> vehiclestoSpawn)
    {
        _vehiclestoSpawn = vehiclestoSpawn;
        base.InitializeMe();
        // Removes the object held in trafficCarsParent at once, rather than at the end of the
        // frame.
        DestroyImmediate(trafficCarsParent.gameObject);
        // Only from this point does Update start driving the base traffic loop.
        _isReadyTrafficService = true;
    }

    /// <summary>
    /// Copies every spawner setting from a TrafficSetting; amount, maxDistance, offset,
    /// initialNotSpawningRadius, globalPointOffset and respawnAltitude are read by AddCarsStart, so
    /// they shape the first placement only if applied before it runs.
    /// </summary>
    public void SetSettings(TrafficSetting trafficSetting)
    {
        this.totalAmountOfCars = trafficSetting.totalAmountOfCars;
        this.amount = trafficSetting.amount;
        this.maxDistance = trafficSetting.maxDistance;
        this.offset = trafficSetting.offset;
        this.closerRange = trafficSetting.closerRange;
        this.refreshTime = trafficSetting.refreshTime;
        this.unusedCarsPosition = trafficSetting.unusedCarsPosition;
        this.respawnIfUpSideDown = trafficSetting.respawnIfUpSideDown;
        this.respawnUpSideDownTime = trafficSetting.respawnUpSideDownTime;
        this.respawnAltitude = trafficSetting.respawnAltitude;
        this.disableMultiThreading = trafficSetting.disableMultiThreading;
        this.globalPointOffset = trafficSetting.globalPointOffset;
        this.carsCheckedPerFrame = trafficSetting.carsCheckedPerFrame;
        this.initialNotSpawningRadius = trafficSetting.initialNotSpawningRadius;
    }

    /// <summary>
    /// Moves an existing car and reruns its component initialization, leaving its navigation state
    /// as it was.
    /// </summary>
    public void AddCarAtPositionWithRotation(JALTALORTrafficAI car, Vector3 position, Quaternion rotation)
    {
        car.transform.position = position;
        car.transform.rotation = rotation;
        GameObject go = car.gameObject;
        InitializeVehicle(ref go);
    }

    /// <summary>
    /// Places a car on waypoint pointindex of lane laneindex and rebuilds its navigation state from
    /// scratch; both indices must be valid for manager.lanes and for that lane's points.
    /// </summary>
    public void AddCarAtPositionWithRotation(JALTALORTrafficAI car, Vector3 position, Quaternion rotation, int laneindex, int pointindex)
    {
        car.transform.position = position;
        car.transform.rotation = rotation;
        GameObject go = car.gameObject;
        TSTrafficAI myCar = car;
        JALTALORTrafficNavigator myCarNavigator = go.GetComponent<JALTALORTrafficNavigator>();
        // The object is active only while InitializeVehicle runs and stays inactive during the
        // field resets below.
        go.SetActive(true);
        InitializeVehicle(ref go);
        go.SetActive(false);
        myCarNavigator.lanes = manager.lanes;
        myCarNavigator.currentWaypoint = pointindex;
        myCarNavigator.currentLane = laneindex;
        myCarNavigator.currentWaypointOnCar = pointindex;
        myCarNavigator.previousWaypointSteer = pointindex;
        myCarNavigator.waypoints = manager.lanes[laneindex].points;
        myCarNavigator.wasTravelingOnConnector = false;
        myCarNavigator.travelingOnConector = false;
        myCarNavigator.lastLane = myCarNavigator.currentLane;
        myCarNavigator.lastWaypoints = myCarNavigator.waypoints;
        myCarNavigator.lastLaneIndex = laneindex;
        myCarNavigator.RelativeWaypointPosition = Vector3.zero;
        myCarNavigator.RelativeWaypointPositionOnCar = Vector3.zero;
        myCarNavigator.relativeWPosMagnitude = 0;
        myCarNavigator.selectedConnector = 0;
        myCarNavigator.lastSelectedConnector = null;
        myCarNavigator.starting = true;
        // The speed cap is the lower of the lane limit and the car's own maximum; for example, a
        // lane limit of 50 and a car maximum of 40 give 40.
        myCarNavigator.currentMaxSpeed = Mathf.Min(manager.lanes[laneindex].localizedMaxSpeed, myCar.MaxCarSpeed);
        myCarNavigator.AddNextTrackToPath();
        // Adds the car's share of the lane as a rounded percentage: an occupation length of 6 on a
        // lane with a total distance of 200 adds round(6 / 200 * 100) = 3. AddCarsStart compares
        // this running total with trafficDensity * 100 before it places cars.
        myCarNavigator.lanes[myCarNavigator.currentLane].totalOcupation += Mathf.Round((myCarNavigator.CarOcupationLenght / (myCarNavigator.lanes[myCarNavigator.currentLane].totalDistance) * 100));
        myCarNavigator.AddOcupiedLane(myCarNavigator.currentLane);
        myCarNavigator.GetLaneMaxSpeed();
        myCar.previousWaypointCurve = pointindex;
        myCar.nextPathIndex = 0;
        myCar.segDistance = 0;
        // lastWaypoints was set to this lane's points just above, so currenPoint is point
        // pointindex of lane laneindex.
        myCar.currenPoint = myCarNavigator.lastWaypoints[myCar.previousWaypointCurve];
        myCar.currentConnector = null;
        myCar.lane = 0;
        myCar.brakeSpeeds.Clear();
        myCar.Enable(true);
    }

    /// <summary>
    /// Instantiates through the injection container so that the prefab's components receive their
    /// injections, but only outside initialize-on-start mode; otherwise the base instantiation is
    /// used.
    /// </summary>
    public override GameObject InstantiateVehicle(GameObject gameObject)
    {
        JALTALORTrafficAI _jaltalorTrafficAI = gameObject.GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficNavigator _jaltalorTrafficNavigator = gameObject.GetComponent<JALTALORTrafficNavigator>();
        JALTALORTrafficSimpleCar _jaltalorTrafficSimpleCar = gameObject.GetComponent<JALTALORTrafficSimpleCar>();
        if (_container != null && !initializeOnStart)
        {
            return _container.InstantiatePrefab(gameObject);
        }
        else
        {
            return base.InstantiateVehicle(gameObject);
        }
    }

    /// <summary>
    /// Initializes the car's components in a fixed order: physics car, navigator, AI, then every
    /// wheel found among the children. A missing top-level component is skipped, and an object with
    /// no wheels gives an empty array, so no wheel call is made.
    /// </summary>
    protected override void InitializeVehicle(ref GameObject car)
    {
        JALTALORTrafficAI _jaltalorTrafficAI = car.GetComponent<JALTALORTrafficAI>();
        JALTALORTrafficNavigator _jaltalorTrafficNavigator = car.GetComponent<JALTALORTrafficNavigator>();
        JALTALORTrafficSimpleCar _jaltalorTrafficSimpleCar = car.GetComponent<JALTALORTrafficSimpleCar>();
        JALTALORTrafficSimpleCar_Wheel[] _jaltalorTrafficSimpleCarWheels = car.GetComponentsInChildren<JALTALORTrafficSimpleCar_Wheel>();
        TrafficAudioManager _jaltalorTrafficAudio = car.GetComponentInChildren<TrafficAudioManager>();
        if (ObjectUtil.IsNotNull(_jaltalorTrafficSimpleCar))
        {
            _jaltalorTrafficSimpleCar.Initialize();
        }
        if (ObjectUtil.IsNotNull(_jaltalorTrafficNavigator))
        {
            _jaltalorTrafficNavigator.Initialize();
        }
        if (ObjectUtil.IsNotNull(_jaltalorTrafficAI))
        {
            _jaltalorTrafficAI.Initialize();
        }
        for (int i = 0; i < _jaltalorTrafficSimpleCarWheels.Length; i++)
        {
            _jaltalorTrafficSimpleCarWheels[i].Initialize();
        }
    }

    /// <summary>
    /// Finds a car's slot by reference; the vehicle must be an element of trafficCars, because the
    /// index found is passed on without a check.
    /// </summary>
    public void RemoveCar(TSTrafficAI vehicle)
    {
        int index = Array.IndexOf(trafficCars, vehicle);
        RemoveCar(index);
    }

    /// <summary>
    /// After the base removal, clears the car's player list and stop flags, moves the car to
    /// unusedCarsPosition and raises its OnFarRange callback if one is attached.
    /// </summary>
    protected override void RemoveCar(int carIndex)
    {
        base.RemoveCar(carIndex);
        trafficCars[carIndex].players.Clear();
        trafficCars[carIndex].fullStop = false;
        trafficCars[carIndex].ForcedRespawn = false;

        trafficCarsTransform[carIndex].position = unusedCarsPosition;
        if (trafficCars[carIndex].OnFarRange != null)
        {
            trafficCars[carIndex].OnFarRange();
        }
    }

    protected override void Update()
    {
        // Keeps the base loop idle before InitializeMe and after OnDestroy, when the car arrays
        // may be unset.
        if(_isReadyTrafficService)
        base.Update();
    }

    /// <summary>
    /// Removes every slot, including cars already parked far away; trafficCars must already be
    /// allocated.
    /// </summary>
    public void RemoveAllCars()
    {
        for (int i = 0; i < trafficCars.Length; i++)
        {
            RemoveCar(i);
        }
    }

    /// <summary>
    /// When initializeOnStart is set, the base spawn runs unchanged; otherwise the cars come from
    /// the list passed to InitializeMe.
    /// </summary>
    protected override void AddCarsStart()
    {
        if (initializeOnStart)
        {
            base.AddCarsStart();
            return;
        }
        // Keeps totalAmountOfCars at least as large as amount.
        if (totalAmountOfCars < amount)
        {
            totalAmountOfCars = amount;
        }
        // Squared bounds of the band maxDistance ± offset: a maxDistance of 100 and an offset of
        // 10 give 12100 and 8100.
        maxDistanceSQRMax = (maxDistance + offset) * (maxDistance + offset);
        maxDistanceSQRMin = (maxDistance - offset) * (maxDistance - offset);
        // Collects all traffic volumes in the scene so that carsOnThisSection can be indexed by
        // currentVolume further down.
        trafficVolumes = FindObjectsOfType(typeof(TSTrafficVolume)) as TSTrafficVolume[];
        if (weHaveEventTriggers)
        {
            int total = eventTriggers.Length;
        }
        int totalAIVehiclesCreated = 0;

        GameObject vehiclePrefab = null;
        int randomPointIndex = 0;
        int randomLaneIndex = 0;
        Bounds carBounds = new Bounds();
        float safeDistanceFromEndOfLane = 0;
        // Every listed vehicle gets a slot whether or not it is placed, so all four arrays share
        // the list's count and the index i.
        trafficCars = new TSTrafficAI[_vehiclestoSpawn.Count];
        trafficCarsTransform = new Transform[_vehiclestoSpawn.Count];
        trafficCarsFarIndexes = new bool[_vehiclestoSpawn.Count];
        trafficCarsPositions = new Vector3[_vehiclestoSpawn.Count];

        for (int i = 0; i < _vehiclestoSpawn.Count; i++)
        {
            vehiclePrefab = _vehiclestoSpawn[i];
            randomLaneIndex = UnityEngine.Random.Range(0, manager.lanes.Length - 1);
            // Uses the bounds measured for the previous list entry: carBounds is still empty on
            // the first pass, which gives 3, and later passes give the previous car's length plus
            // 3.
            safeDistanceFromEndOfLane = carBounds.size.z + 3;
            randomPointIndex = UnityEngine.Random.Range(0, manager.lanes[randomLaneIndex].points.Length - 1);
            // Rerolls, at most once per lane, until the point leaves room before the lane end;
            // compares a point count to a length in metres.
            int rerolls = 0;
            while (randomPointIndex >= (manager.lanes[randomLaneIndex].points.Length - safeDistanceFromEndOfLane) && rerolls++ < manager.lanes.Length)
            {
                randomLaneIndex = UnityEngine.Random.Range(0, manager.lanes.Length - 1);
                randomPointIndex = UnityEngine.Random.Range(0, manager.lanes[randomLaneIndex].points.Length - 1);
            }
            // The components are taken from the list entry itself, which becomes the car.
            JALTALORTrafficAI _jaltalorTrafficAI = vehiclePrefab.GetComponent<JALTALORTrafficAI>();
            JALTALORTrafficNavigator _jaltalorTrafficNavigator = vehiclePrefab.GetComponent<JALTALORTrafficNavigator>();
            JALTALORTrafficSimpleCar _jaltalorTrafficSimpleCar = vehiclePrefab.GetComponent<JALTALORTrafficSimpleCar>();
            // The object is active only while its components initialize and its size is measured,
            // and stays inactive until it is placed.
            vehiclePrefab.SetActive(true);
            InitializeVehicle(ref vehiclePrefab);
            carBounds = CarSize(vehiclePrefab);
            vehiclePrefab.SetActive(false);
            _jaltalorTrafficNavigator.lanes = manager.lanes;
            // Seeds the stretch length with the previous point's distanceToNextPoint minus this
            // point's, or with 0 at the start of the lane.
            float safeDistanceFromStartOfLane = randomPointIndex > 0 ? (manager.lanes[randomLaneIndex].points[randomPointIndex - 1].distanceToNextPoint - manager.lanes[randomLaneIndex].points[randomPointIndex].distanceToNextPoint) : 0;
            // Rejects spots closer to myPosition than initialNotSpawningRadius, measured against
            // the offset point.
            bool canSpawn = (myPosition - manager.lanes[randomLaneIndex].points[randomPointIndex].point + globalPointOffset).magnitude >= initialNotSpawningRadius;
            // totalAIVehiclesCreated rises on every pass, placed or not, so it equals i and only
            // the first amount entries of the list can be placed.
            if (totalAIVehiclesCreated >= amount)
            {
                canSpawn = false;
            }
            // This call also sets currentVolume, which the placement branch uses.
            if (!CheckTrafficVolume(out currentVolume, manager.lanes[randomLaneIndex].points[randomPointIndex].point + globalPointOffset))
            {
                canSpawn = false;
            }

            // The lane's vehicleType is a bit mask indexed by vehicle type: a type of 2 tests the
            // bit worth 4, so a lane mask of 5 accepts it and a mask of 3 does not.
            if (((int)manager.lanes[randomLaneIndex].vehicleType & (1 << (int)_jaltalorTrafficAI.myVehicleType)) <= 0)
            {
                canSpawn = false;
            }

            int distanceInPoints = 0;
            // Walks forward from the chosen point, summing segment lengths, until the stretch
            // reaches 1.5 times safeDistanceFromEndOfLane. With a target of 4.5, a start of 0 and
            // segments of 2, it stops after 3 points at a length of 6. Running past the last
            // point, or a lane whose occupation exceeds trafficDensity * 100, cancels the spawn.
            while (safeDistanceFromStartOfLane < (safeDistanceFromEndOfLane + safeDistanceFromEndOfLane / 2))
            {
                safeDistanceFromStartOfLane += manager.lanes[randomLaneIndex].points[randomPointIndex + distanceInPoints].distanceToNextPoint;
                distanceInPoints++;
                if ((randomPointIndex + distanceInPoints) > manager.lanes[randomLaneIndex].points.Length - 1 || manager.lanes[randomLaneIndex].totalOcupation > Mathf.Round(manager.lanes[randomLaneIndex].trafficDensity * 100))
                {
                    canSpawn = false;
                    break;
                }
            }
            // Any point of the stretch that already carries a non-zero reservationID cancels the
            // spawn.
            for (int index = 0; index < distanceInPoints; index++)
            {
                if (canSpawn && manager.lanes[randomLaneIndex].points[randomPointIndex + index].reservationID != 0)
                {
                    canSpawn = false;
                }
            }
            TSTrafficAI car = _jaltalorTrafficAI as TSTrafficAI;
            if (canSpawn)
            {
                // A value of -1 means no volume was found for the point, so the car is recorded in
                // no section.
                if (currentVolume != -1)
                {
                    trafficVolumes[currentVolume].carsOnThisSection.Add(_jaltalorTrafficAI as TSTrafficAI);
                }
                // Claims every point of the stretch for this car, keyed by its navigator's
                // instance id, and queues the same points in the navigator with connector -1.
                for (int index = 0; index < distanceInPoints; index++)
                {
                    manager.lanes[randomLaneIndex].points[randomPointIndex + index].reservationID = _jaltalorTrafficNavigator.GetInstanceID();
                    manager.lanes[randomLaneIndex].points[randomPointIndex + index].carwhoReserved = _jaltalorTrafficAI;
                    TSNavigation.TSReservedPoints points = new TSNavigation.TSReservedPoints();
                    points.point = randomPointIndex + index;
                    points.lane = randomLaneIndex;
                    points.connector = -1;
                    _jaltalorTrafficNavigator.reservedPoints.Enqueue(points);
                }

                // The car sits on the middle point of the stretch, raised by respawnAltitude and
                // facing the next point; with distanceInPoints 3 it stands on randomPointIndex + 1
                // and looks toward randomPointIndex + 2.
                Quaternion _randomCarStartRotation = Quaternion.LookRotation(manager.lanes[randomLaneIndex].points[randomPointIndex + (distanceInPoints / 2) + 1].point + (globalPointOffset) - (manager.lanes[randomLaneIndex].points[randomPointIndex + (distanceInPoints / 2)].point + (globalPointOffset)));
                vehiclePrefab.transform.position = manager.lanes[randomLaneIndex].points[randomPointIndex + (distanceInPoints / 2)].point + (globalPointOffset) + (Vector3.up * respawnAltitude);
                vehiclePrefab.transform.rotation = _randomCarStartRotation;

                AddTrafficCar(ref car);

                trafficCarsPositions[i] = _jaltalorTrafficAI.transform.position;

                _jaltalorTrafficNavigator.lanes = manager.lanes;
                _jaltalorTrafficNavigator.wasTravelingOnConnector = false;
                _jaltalorTrafficNavigator.travelingOnConector = false;
                _jaltalorTrafficNavigator.lastLane = randomLaneIndex;
                _jaltalorTrafficNavigator.RelativeWaypointPosition = Vector3.zero;
                _jaltalorTrafficNavigator.RelativeWaypointPositionOnCar = Vector3.zero;
                _jaltalorTrafficNavigator.relativeWPosMagnitude = 0;
                _jaltalorTrafficNavigator.selectedConnector = 0;
                _jaltalorTrafficNavigator.lastSelectedConnector = null;
                _jaltalorTrafficNavigator.starting = true;
                // currentWaypoint is the last reserved point, while the on-car and steering
                // waypoints stay at the first one.
                _jaltalorTrafficNavigator.currentWaypoint = randomPointIndex + distanceInPoints - 1;
                _jaltalorTrafficNavigator.currentLane = randomLaneIndex;
                _jaltalorTrafficNavigator.currentWaypointOnCar = randomPointIndex;
                _jaltalorTrafficNavigator.previousWaypointSteer = randomPointIndex;
                _jaltalorTrafficNavigator.waypoints = manager.lanes[randomLaneIndex].points;
                _jaltalorTrafficNavigator.lastWaypoints = _jaltalorTrafficNavigator.waypoints;
                _jaltalorTrafficNavigator.lastLaneIndex = randomLaneIndex;
                _jaltalorTrafficNavigator.lastConnectorIndex = -1;
                _jaltalorTrafficNavigator.currentMaxSpeed = Mathf.Min(manager.lanes[randomLaneIndex].localizedMaxSpeed, car.MaxCarSpeed);
                _jaltalorTrafficAI.nextPathIndex = 0;
                _jaltalorTrafficAI.segDistance = 0;
                _jaltalorTrafficAI.currentConnector = null;
                _jaltalorTrafficAI.lane = 0;
                _jaltalorTrafficAI.brakeSpeeds.Clear();
                // The measured bounds give the car's depth, width and height along z, x and y.
                _jaltalorTrafficAI.carDepth = carBounds.size.z;
                _jaltalorTrafficAI.carWidth = carBounds.size.x;
                _jaltalorTrafficAI.carHeight = carBounds.size.y;
                // One past the stretch; a stretch walk that ends normally keeps this index inside
                // the lane's points.
                _jaltalorTrafficAI.previousWaypointCurve = randomPointIndex + distanceInPoints;
                _jaltalorTrafficAI.currenPoint = _jaltalorTrafficNavigator.lastWaypoints[_jaltalorTrafficAI.previousWaypointCurve];
                _jaltalorTrafficNavigator.AddNextTrackToPath();
                _jaltalorTrafficAI.Enable(true);
                _jaltalorTrafficAI.fullStop = false;
                _jaltalorTrafficNavigator.GetLaneMaxSpeed();
                _jaltalorTrafficNavigator.SetCarOccupationLength();
                // Same occupation percentage as in AddCarAtPositionWithRotation, added after
                // SetCarOccupationLength has computed the length.
                _jaltalorTrafficNavigator.lanes[_jaltalorTrafficNavigator.currentLane].totalOcupation += Mathf.Round((_jaltalorTrafficNavigator.CarOcupationLenght / (_jaltalorTrafficNavigator.lanes[_jaltalorTrafficNavigator.currentLane].totalDistance) * 100));
                _jaltalorTrafficNavigator.AddOcupiedLane(_jaltalorTrafficNavigator.currentLane);
                trafficCarsFarIndexes[i] = false;

                AssignCarToEvenTrigger(_jaltalorTrafficAI, totalAIVehiclesCreated);
            }
            else
            {
                // A rejected entry still fills slot i but is disabled, parked at
                // unusedCarsPosition and marked far, and it adds to _totalFarCars.
                _jaltalorTrafficNavigator.lanes = manager.lanes;
                AddTrafficCar(ref car);
                trafficCarsPositions[i] = _jaltalorTrafficAI.transform.position;
                _jaltalorTrafficAI.carDepth = carBounds.size.z;
                _jaltalorTrafficAI.carWidth = carBounds.size.x;
                _jaltalorTrafficAI.carHeight = carBounds.size.y;
                _jaltalorTrafficNavigator.SetCarOccupationLength();
                _jaltalorTrafficAI.Enable(false);
                _jaltalorTrafficAI.transform.position = unusedCarsPosition;
                trafficCarsFarIndexes[i] = true;
                _totalFarCars++;
            }

            totalAIVehiclesCreated++;
        }

        // Runs only after every slot has been filled.
        Initialize();
    }

    protected override void Awake()
    {
        initializeOnStart = false;
        initializeOnStart = false;
        base.Awake();
    }
}
