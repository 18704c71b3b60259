/*
 * Runs the simulator's ambient traffic and the scenario entities placed around the player's
 * vehicle. InitializeInScene reads the traffic settings and attaches a spawner, a player finder
 * and bounds colliders to the main vehicle. It builds a pool of factory-made cars and hands that
 * pool to the spawner once the last car arrives, which marks the service ready. In simulation mode
 * the local traffic lights drive the others over the network, and other modes disable their own
 * lights and apply the server's messages. The spawn API walks TSMainManager's lane points from the
 * finder's lane and point. Several searches leave their result in shared _target/_lane/_point
 * fields, which later factory callbacks read.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Authoring.Core;
using Services;
using SMKcerberusSRA;
using TellaDor.Configuration;
using TellaDor.Graphics;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.Networking;
using VehicleDynamics;
using VehicleFactory;
using Window.Message;
using Zenject;
using Object = UnityEngine.Object;

#endregion

namespace TellaDor.Services
{
    public partial class TrafficService : MonoService, ITrafficService
    {
        /// <summary>
        /// Prefix for the destroyed-vehicle count that FinalizeInScene logs.
        /// </summary>
        private static readonly string logTag = "TrafficService";

        [Inject] private INetworkMessageService netService;
        /// <summary>
        /// Handle returned when the client traffic-light handler is registered, so NetDispose can
        /// unregister exactly that handler.
        /// </summary>
        private NetworkMessageID trafficLightMessage;

        // Here we store the connections to the server
        private readonly List<NetworkConnection> connections = new List<NetworkConnection>();

        #region Injectables

        [Inject] protected IVehicleService _vehicleService;
        [Inject] private IGlobalSceneryService _globalSceneryService;
        [Inject] private ITrafficVehicleFactoryService _trafficVehicleFactoryService;
        /// <summary>
        /// Handed to the spawner in InitializeInScene.
        /// </summary>
        [Inject] private DiContainer _container;
        /// <summary>
        /// The collider and finder factories are the nested Zenject factories at the end of the
        /// class, used only in SetVehicleComponents.
        /// </summary>
        [Inject] protected ColliderFactory _encapsuleColliderFactory;
        [Inject] protected PlayerFinderFactory _playerFinderFactory;
        [Inject] private IGameObjectCreationService _gameObjectCreationService;
        [Inject] private IContextService _contextService;
        [Inject] private ISimulatorModes simMode;
        [Inject] private IInputService _inputService;
        [Inject] private IConfiguration _configuration;
        /// <summary>
        /// Runs the unreserve coroutine that the lane-search overload with explicit lane starts,
        /// with this service passed as its owner.
        /// </summary>
        [Inject] private ICoroutineService coroutineService;

        #endregion

        private DeformableSurfaceTraffic _deformableSurfaceTraffic;
        /// <summary>
        /// Backing field for TrafficIntensity. It is written even when the intensity is locked,
        /// because the setter stores the value before SetTrafficIntensity(float) checks the lock.
        /// </summary>
        private float _trafficIntensity = 0;
        /// <summary>
        /// Cars created at startup. They stay inactive under TrafficCarsContainer until the spawner
        /// uses them, and their count is compared with _totalcars to detect the last arrival.
        /// </summary>
        private List<GameObject> _trafficVehicles = new List<GameObject>();
        protected JALTALORTrafficPlayerFinder _playerFinder;
        /// <summary>
        /// Taken from the finder's own GameObject, so it exists only after SetVehicleComponents has
        /// run.
        /// </summary>
        protected JALTALORPlayerReservePoints _playerReservePoints;

        public JALTALORTrafficPlayerFinder PlayerFinder
        {
            get => _playerFinder;
            set => _playerFinder = value;
        }

        private TSMainManager _tsMainManager;

        /// <summary>
        /// Lazily found scene manager. InitializeInScene reads it once through this getter, which
        /// fills _tsMainManager; most other methods use that field directly and so depend on the
        /// lookup having happened.
        /// </summary>
        public TSMainManager TsMainManager
        {
            get
            {
                // Unity's object truth test, so a destroyed manager counts as missing and triggers
                // a new scene search.
                if (_tsMainManager)
                {
                    return _tsMainManager;
                }

                // Only the first manager found is cached; with none in the scene the getter
                // returns null and searches again next time.
                var mgrs = FindObjectsOfType<TSMainManager>();
                foreach (var mgr in mgrs)
                {
                    _tsMainManager = mgr;
                    return _tsMainManager;
                }

                return null;
            }
        }

        public ITrafficVehicleFactoryService FactoryService
        {
            get => _trafficVehicleFactoryService;
            set => _trafficVehicleFactoryService = value;
        }

        public float TrafficIntensity
        {
            get => _trafficIntensity;
            // Assigning the property applies the value at once through SetTrafficIntensity(float),
            // which may refuse and report an error.
            set
            {
                _trafficIntensity = value;
                SetTrafficIntensity(_trafficIntensity);
            }
        }

        public bool TrafficIntensityLocked
        {
            get => _trafficIntensityLocked;
            set => _trafficIntensityLocked = value;
        }

        /// <summary>
        /// Created in InitializeInScene and later parented to the main vehicle.
        /// </summary>
        public JALTALORTrafficSpawner TrafficSpawner { get; set; }

        private GameObject _carsContainer;
        private GameObject _spawnedEntitiesContainer;
        /// <summary>
        /// Number of cars the startup pool must reach before InitSpawner runs from
        /// OnVehicleCreated.
        /// </summary>
        private int _totalcars = 0;
        /// <summary>
        /// Per-vehicle-id car counts, rebuilt by CalculateTotalCars.
        /// </summary>
        private Dictionary<TrafficVehicleInfo.Id, int> _maxVehiclePerType;

        /// <summary>
        /// Logic lights found in the scene, matched to graphics and network messages by their _id.
        /// </summary>
        private LogicTrafficLight[] _trafficLightList;

        /// <summary>
        /// Lane and point indices paired with _targetposition/_targetrotation. Searches write them
        /// and spawn callbacks such as OnEmergencySpawn read them later, so another search in
        /// between changes where the pending vehicle lands.
        /// </summary>
        private int? _pointindex;
        private int? _laneindex;

        /// <summary>
        /// Dynamics of the vehicle service's last vehicle, refreshed on each vehicle-ready
        /// notification and used by CalculateVehicleLength.
        /// </summary>
        private IVehicle _lastVehicleQuery;

        /// <summary>
        /// A single instance that is mutated in place and passed to every listener, so listeners
        /// see later changes unless they copy it.
        /// </summary>
        private LaneInfo _currentLaneInfo = new LaneInfo();

        /// <summary>
        /// Used two ways: as the minimum lane length for a spawn spot, and as the largest allowed
        /// distance between the player and the finder's current point for most spawn calls.
        /// </summary>
        private float _spawnDistanceMargin = 36f;

        private bool _trafficIntensityLocked;
        private TrafficSetting _trafficSetting;

        private LevelCrossingDescriptor[] _levelCrossings;
        /// <summary>
        /// Trains placed since the last unlock, plus the crossing lanes that have already received
        /// one.
        /// </summary>
        private List<GameObject> trains;
        private List<int> lanesWithTrains;
        /// <summary>
        /// True from the first train callback until UnlockTrainEvent. While it is set,
        /// SpawnTrainInLevelCrossing does nothing.
        /// </summary>
        private bool lockTrain = false;
        private JALTALORTrafficAI trainAi;

        /// <summary>
        /// Inactive, distant parent of pooled crossing entities, the crash, the broken car and the
        /// overtaking vehicle.
        /// </summary>
        private GameObject entitiesPool;
        private List<GameObject> allEntities = new List<GameObject>();

        // broken car enough close to be seen by player
        private GameObject crash;
        /// <summary>
        /// Single pooled instances moved into the scene by the accident, broken-car and overtaking
        /// spawns, and returned to entitiesPool on clear.
        /// </summary>
        private GameObject brokenCar;
        private GameObject overtakingVehicle;
        /// <summary>
        /// Cars taken from the spawner for the current traffic jam, in placement order.
        /// </summary>
        private List<GameObject> jamVehicles = new List<GameObject>();

        /// <summary>
        /// Vehicles created on demand by the id-based SpawnTrafficEntity coroutines. An entry
        /// counts as free when it is inactive in the hierarchy.
        /// </summary>
        private Dictionary<TrafficVehicleInfo.Id, List<TSTrafficAI>> runtimePool =
            new Dictionary<TrafficVehicleInfo.Id, List<TSTrafficAI>>();

        #region Events

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action OnSpawnBrokenCar;
        public event Action<TVehicleType> OnVehicledSpawned;
        public event Action<float> OnTrafficIntensityChanged;
        public event Action OnTrafficCleared;
        public event Action OnCrossingEntityCleared;
        public event Action<TCrossingEntityType> OnCrossingEntitySpawned;
        public event Action OnSpawnAccident;

        public event Action<TSLaneInfo> OnUserLaneChange;
        public event Action<TSLaneInfo, int> OnUserStopSpot;
        public event Action<TSLaneInfo, int> OnUserStopNextNodeEnter;
        public event Action<TSTrafficLight, int> OnUserTrafficLightEnter;
        public event Action<TSTrafficLight, int> OnUSerTrafficLightNextNodeEnter;
        public event Action<TSLaneInfo, int> OnReservedNodeStep;
        public event Action<TSLaneInfo, int> OnUserYieldSpot;
        public event Action<TSLaneInfo, int> OnUserYieldNextNodeEnter;

        /// <summary>
        /// Raised by OnPointChanged when the player moves from a connector into a connector of
        /// higher priority on a point another car has reserved.
        /// </summary>
        public event Action<TSPoints> PlacedInPriorityNode;

        /// <summary>
        /// Watched events come from the reserve-points component; Crossed and Finished events come
        /// from OnPointChanged.
        /// </summary>
        public event Action<TSPoints> StopWatched;
        public event Action<TSPoints> StopCrossed;
        public event Action<TSPoints> StopFinished;
        public event Action<TSTrafficLight> TrafficLightWatched;
        public event Action<TSTrafficLight> TrafficLightCrossed;
        public event Action<TSTrafficLight> TrafficLightFinished;

        /// <summary>
        /// NewNodeReached fires on every point change; UpdatedLaneInfo fires only on forced updates
        /// from the finder.
        /// </summary>
        public event Action<LaneInfo> NewNodeReached;
        public event Action<LaneInfo> UpdatedLaneInfo;
        public event Action<VehicleAroundEventsArg> VehicleBehind;
        public event Action OnVehicleOvertakingSpawned;
        public event Action OnTrafficJamCreated;

        #endregion

        #region Initialization

        /// <summary>
        /// The order matters. The spawner needs the manager and settings before the vehicle
        /// components attach it to the car, and lights must be collected before NetInitialize
        /// starts syncing them. Readiness comes either from InitSpawner called directly here or
        /// from OnVehicleCreated after the last pooled car.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            _trafficSetting = _configuration.GetSetting<TrafficSetting>();

            TrafficSpawner = new GameObject("TrafficSpawner").AddComponent<JALTALORTrafficSpawner>();
            // This read triggers the lazy manager lookup and caches _tsMainManager for the rest of
            // the class.
            TrafficSpawner.manager = TsMainManager;
            TrafficSpawner.SetSettings(_trafficSetting);
            // Spawner cars not in use are parked at the scenery's unused-assets position.
            TrafficSpawner.unusedCarsPosition = _configuration
                .GetSetting<BasicScenerySetting>().unusedAssetsPosition;

            TrafficSpawner.Container = _container;

            // Vehicles should be set in traffic even if trafficspawner is 0
            if (!simMode.IsReplayMode())
                SetVehicleComponents();

            // Must run before NetInitialize, because SyncLights and InitClientSide iterate
            // _trafficLightList.
            InitializeTrafficLights();

            // Spawned entities live under a parent placed 5000 units away on each axis. Only its
            // children's world positions matter once they are placed.
            _spawnedEntitiesContainer = new GameObject("SpawnedEntitiesContainer");
            _spawnedEntitiesContainer.transform.position = new Vector3(5000f, 5000f, 5000f);

            // CreateTrafficVehicles sizes the pool from the configured Amount, and
            // SetTrafficIntensity then rescales Amount from the exercise parameters. With no
            // traffic, crossing entities are never created and the spawner starts with the
            // current, possibly empty, vehicle list.
            if (IsProductWithTraffic() && TrafficSpawner.Amount != 0)
            {
                CreateTrafficVehicles();
                SetTrafficIntensity();
                InitCrossingEntities();
            }
            else
            {
                InitSpawner();
            }

            // Level crossings and the train lists are set up after the spawn path; only the train
            // spawns use them.
            _levelCrossings = FindObjectsOfType<LevelCrossingDescriptor>();
            trains = new List<GameObject>();
            lanesWithTrains = new List<int>();
            NetInitialize();
            // Fills each lane's localizedMaxSpeed, which the overtaking spawn and GetUserLaneSpeed
            // read.
            LocalizeSpeeds();
            // The siren button sends every jam vehicle into police-emergency mode.
            _inputService.SubscribeButtonPressed(OnSiren, ButtonID.SIM_SIREN);
        }

        private void NetInitialize()
        {
            NetTrafficLightsInit();
        }

        public void NetDispose()
        {
            // Stops every coroutine this behaviour started, including SyncLights and
            // FindVehicleBehind.
            StopAllCoroutines();
            netService.UnRegisterClientMessageHandler(trafficLightMessage);
        }

        private void SendError(NetError netError)
        {
            netService.ClientSendErrorMessage(netError);
        }

        /// <summary>
        /// Client side: local lights are switched off so that only server messages set them, then
        /// the current state is requested.
        /// </summary>
        private void InitClientSide()
        {
            foreach (var tl in _trafficLightList)
            {
                tl.DisableTrafficLight();
            }

            // If there is no train request current status from server
            netService.ClientSendMessageToServer(NetMessageType.TRAFFICLIGHT_REQUEST);
        }

        private void NetTrafficLightsInit()
        {
            // TRAFFICLIGHT_INFO reaching a client is applied locally. On the server, a request
            // records the asker's connection and an incoming info message is relayed to those
            // connections. Simulation mode produces the states, and any other mode consumes them.
            trafficLightMessage =
                netService.RegisterClientMessageHandler<TrafficLightNetMessage>(
                    NetMessageType.TRAFFICLIGHT_INFO,
                    SetTrafficLight);
            netService.RegisterServerMessageHandler(
                NetMessageType.TRAFFICLIGHT_REQUEST,
                AddToRequest);
            netService.RegisterServerMessageHandler(
                NetMessageType.TRAFFICLIGHT_INFO,
                BroadcastTrafficLight);

            if (IsProductWithTraffic())
            {
                StartCoroutine(SyncLights());
            }
            else
            {
                InitClientSide();
            }
        }

        /// <summary>
        /// After the service is ready, sends each light's state every 0.1 s and yields a frame
        /// after every numberOfLightcycles messages. With 23 lights that is Convert.ToInt32(4.6) =
        /// 5, so the sends spread over about five frames before the 0.1 s wait.
        /// </summary>
        private IEnumerator SyncLights()
        {
            // One wait object is reused for every cycle.
            WaitForSeconds enumerator = new WaitForSeconds(0.1f);
            int numberOfLightcycles =
                Convert.ToInt32(_trafficLightList.Length * 0.2f); //only 1/5 in each frame
            // One message object is reused, and its fields are overwritten before each send.
            TrafficLightNetMessage tlnetmsg =
                new TrafficLightNetMessage();
            while (true)
            {
                if (IsServiceReady)
                {
                    int count = 0;
                    for (int i = 0; i < _trafficLightList.Length; i++)
                    {
                        // Lights without a green light are not synchronised.
                        if (ObjectUtil.IsNull(_trafficLightList[i].greenLight))
                            continue;
                        tlnetmsg.trafficLightId = _trafficLightList[i]._id;
                        tlnetmsg.lightOn = _trafficLightList[i].LightOn();
                        // The timer and the barrier's local x rotation in degrees are truncated to
                        // int for the message.
                        tlnetmsg.timer = (int)_trafficLightList[i].currentTime;
                        tlnetmsg.rotX = (int)_trafficLightList[i].barrier
                            .transform.localRotation.eulerAngles.x;
                        netService.ClientSendMessageToServer(
                            NetMessageType.TRAFFICLIGHT_INFO,
                            tlnetmsg);
                        if (MathUtils.IsMultipleOf(++count, numberOfLightcycles))
                        {
                            yield return null;
                        }
                    }
                }

                yield return enumerator;
            }
        }

        /// <summary>
        /// A connection that asks twice is added twice, but the Intersect in BroadcastTrafficLight
        /// yields distinct items, so it gets one copy per message.
        /// </summary>
        private void AddToRequest(NetworkMessage netmsg)
        {
            connections.Add(netmsg.conn);
        }

        /// <summary>
        /// Relays a light state only to connections that requested it and that NetworkServer still
        /// lists and reports as connected.
        /// </summary>
        private void BroadcastTrafficLight(NetworkMessage netmsg)
        {
            TrafficLightNetMessage tlnetmsg =
                netmsg.ReadMessage<TrafficLightNetMessage>();

            IEnumerable<NetworkConnection> existingconnections =
                connections.Intersect(NetworkServer.connections);
            for (int i = 0; i < existingconnections.Count(); i++)
            {
                if (existingconnections.ElementAt(i).isConnected)
                {
                    netService.ServerSendMessageToClient(
                        existingconnections.ElementAt(i),
                        NetMessageType.TRAFFICLIGHT_INFO,
                        tlnetmsg);
                }
            }
        }

        private void SetTrafficLight(BaseNetMessage netmsg)
        {
            TrafficLightNetMessage tlnetmsg = netmsg as TrafficLightNetMessage;
            ApplyLight(
                tlnetmsg.trafficLightId,
                tlnetmsg.lightOn,
                tlnetmsg.timer,
                tlnetmsg.rotX);
        }

        /// <summary>
        /// Linear search by _id. The message's light, timer and barrier rotation go to the first
        /// matching logic light.
        /// </summary>
        private void ApplyLight(
            int trafficLightId,
            TSTrafficLight.LightType lightOn,
            int timer,
            int rotX)
        {
            _trafficLightList.FirstOrDefault(tl => tl._id == trafficLightId)
                .SetTrafficLightOn(lightOn, timer, rotX);
        }

        /// <summary>
        /// Unregisters the network handler and stops coroutines, empties the runtime pool, destroys
        /// the startup cars and drops the light and per-type tables. The service then needs a new
        /// InitializeInScene before it spawns traffic again.
        /// </summary>
        public void FinalizeInScene()
        {
            NetDispose();
            // Keys are copied to an array because assigning runtimePool[vehicleId] while
            // enumerating Keys would invalidate the enumerator.
            foreach (TrafficVehicleInfo.Id vehicleId in runtimePool.Keys.ToArray())
            {
                runtimePool[vehicleId].Clear();
                runtimePool[vehicleId] = null;
            }

            runtimePool.Clear();
            runtimePool = null;

            int destroyed = 0;
            int total = _trafficVehicles.Count;
            for (int i = 0; i < total; i++)
            {
                // Unity's null check also skips vehicles that were already destroyed elsewhere.
                if (_trafficVehicles[i] != null)
                {
                    GameObject.Destroy(_trafficVehicles[i]);
                    destroyed++;
                }
            }

            Debug.Log(logTag + string.Format(" Destroyed [{0}] of [{1}]", destroyed, total));

            if (ObjectUtil.IsNotNull(_trafficVehicles))
            {
                _trafficVehicles.Clear();
            }

            _trafficVehicles = null;
            _trafficLightList = null;

            if (ObjectUtil.IsNotNull(_maxVehiclePerType))
            {
                _maxVehiclePerType.Clear();
            }

            _maxVehiclePerType = null;
        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// Zenject calls this after field injection, so _vehicleService is available. The vehicle
        /// subscriptions exist before InitializeInScene runs.
        /// </summary>
        [Inject]
        private void Inject()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
            _vehicleService.OnCompletedSpawn += OnCompletedVehicleSpawned;
        }

        /// <summary>
        /// Removes the subscriptions made in Inject and SetVehicleComponents and stops coroutines.
        /// The finder and reserve-points checks cover the replay-mode path, where
        /// SetVehicleComponents never ran.
        /// </summary>
        private void OnDestroy()
        {
            Object.Destroy(_carsContainer);
            _vehicleService.OnCompletedSpawn -= OnCompletedVehicleSpawned;
            if (_playerFinder != null)
            {
                _playerFinder.LaneChanged -= OnPointChanged;
                _playerFinder.ForcedLaneUpdating -= OnLaneInfoForcedUpdating;
            }

            if (_playerReservePoints != null)
            {
                _playerReservePoints.StopConnectorFound -= OnStopConnectorFound;
                _playerReservePoints.TrafficLightFound -= OnTrafficLightFound;
            }

            jamVehicles.Clear();
            allEntities.Clear();
            StopAllCoroutines();
        }

        #endregion

        #region Traffic

        /// <summary>
        /// Requests carsPerType vehicles of each configured id from the factory. Each one arrives
        /// in OnVehicleCreated, and the last arrival starts the spawner.
        /// </summary>
        private void CreateTrafficVehicles()
        {
            _carsContainer = new GameObject("TrafficCarsContainer");
            // Amount of Cars that will be actually on the screen based on trafficIntensity;
            // Not using the JALTALORTrafficSpawner variables even though do exist exactly for it,
            // Because i don't know how it handles setting this variables programatically and ir requires
            // JALTALORTrafficSpawner updating ever frame, so I decided to do ir here.

            _totalcars = CalculateTotalCars();

            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                // An id missing from the table gives carsPerType 0, so no car of that id is
                // requested.
                _maxVehiclePerType.TryGetValue(
                    _trafficSetting.VehiclesIds[i].Id,
                    out int carsPerType);
                for (int c = 0; c < carsPerType; c++)
                {
                    _trafficVehicleFactoryService.Create(
                        _trafficSetting.VehiclesIds[i].Id,
                        OnVehicleCreated);
                }
            }
        }

        /// <summary>
        /// Rebuilds the per-id counts as floor(Amount × Proportion / 100) and returns their sum.
        /// With Amount 40 and proportions 50, 30 and 20 that is 20 + 12 + 8 = 40. With Amount 10
        /// and three proportions of 33 it is 3 × 3 = 9, because each count rounds down.
        /// Dictionary.Add throws on a repeated id, so ids must be unique.
        /// </summary>
        private int CalculateTotalCars()
        {
            _maxVehiclePerType = new Dictionary<TrafficVehicleInfo.Id, int>();

            int carsCountInSight = 0;
            for (int i = 0; i < _trafficSetting.VehiclesIds.Count; i++)
            {
                int carCount = Mathf.FloorToInt(
                    TrafficSpawner.Amount * _trafficSetting.VehiclesIds[i].Proportion /
                    100f);

                // Total Traffic cars
                _maxVehiclePerType.Add(_trafficSetting.VehiclesIds[i].Id, carCount);
                carsCountInSight += carCount;
            }

            return carsCountInSight;
        }

        /// <summary>
        /// Traffic is driven locally only in simulation mode; other modes take traffic-light states
        /// from the network.
        /// </summary>
        private bool IsProductWithTraffic()
        {
            return simMode.IsSimulationMode();
        }

        private void OnVehicleCreated(GameObject vehicle)
        {
            // Pool cars start inactive and are activated by the spawner when placed.
            vehicle.SetActive(false);
            vehicle.transform.parent = _carsContainer.transform;
            _trafficVehicles.Add(vehicle);

            TrafficParticleEmmiter emmiter =
                vehicle.GetComponentInChildren<TrafficParticleEmmiter>();
            if (emmiter != null)
            {
                emmiter.Initialize();
            }

            // Exact equality with _totalcars, so InitSpawner runs once, on the arrival that
            // completes the requested count.
            if (_totalcars == _trafficVehicles.Count)
            {
                InitSpawner();
            }
        }

        /// <summary>
        /// Crossing entities parented under the inactive pool stay hidden until a spawn moves them
        /// out. allEntities keeps them findable by type.
        /// </summary>
        private void OnNetPoolSpawn(GameObject go)
        {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                entitiesPool.transform,
                go.transform);
            allEntities.Add(go);
        }

        private void OnCrashSpawn(GameObject go)
        {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                entitiesPool.transform,
                go.transform);
            crash = go;
        }

        private void OnBrokenCarSpawn(GameObject go)
        {
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                entitiesPool.transform,
                go.transform);
            brokenCar = go;
        }

        /// <summary>
        /// Places the ambulance using the target fields SpawnVehicleByDistance filled before
        /// requesting it. The vehicle is kept inactive while placed and shown only afterwards.
        /// </summary>
        private void OnEmergencySpawn(GameObject vehicle)
        {
            vehicle.SetActive(false);
            TrafficSpawner.AddCarAtPositionWithRotation(
                vehicle.GetComponent<JALTALORTrafficAI>(),
                _targetposition.Value,
                _targetrotation.Value,
                _laneindex.Value,
                _pointindex.Value);
            vehicle.transform.parent = _spawnedEntitiesContainer.transform;
            vehicle.SetActive(true);
        }

        /// <summary>
        /// Claims the first crossing whose lane is set (not -1) and has no train yet. The train is
        /// placed at that lane's start, 1 m up, yawed along the first segment, and the crossing's
        /// lights are set red. The first train in a batch sets the lock and a 50 s unlock timer. A
        /// train that finds no free crossing is still added to trains but is not placed.
        /// </summary>
        private void OnTrainSpawn(GameObject train)
        {
            foreach (LevelCrossingDescriptor crossing in _levelCrossings)
            {
                if (crossing.lane == -1 || lanesWithTrains.Contains(crossing.lane))
                {
                    continue;
                }

                lanesWithTrains.Add(crossing.lane);
                Quaternion targetrotation;
                Vector3 forwardDir = _tsMainManager.lanes[crossing.lane].points[1]
                    .point - _tsMainManager.lanes[crossing.lane].StartingPoint;
                targetrotation = Quaternion.LookRotation(forwardDir.normalized);
                // Pitch and roll are cleared so the train stays level even when the lane slopes.
                targetrotation.eulerAngles = new Vector3(0, targetrotation.eulerAngles.y, 0);

                TrafficSpawner.AddCarAtPositionWithRotation(
                    train.GetComponent<JALTALORTrafficAI>(),
                    _tsMainManager.lanes[crossing.lane].StartingPoint +
                    new Vector3(0, 1, 0),
                    targetrotation,
                    crossing.lane,
                    0);

                // Matches logic lights to the crossing's graphic lights by ID.
                foreach (LogicTrafficLight site in _trafficLightList)
                {
                    foreach (var graphicTrafficLight in crossing
                        .GetComponentsInChildren<GraphicTrafficLight>())
                    {
                        if (site._id == graphicTrafficLight.ID)
                        {
                            site.tsTrafficLight.SetState(TSTrafficLight.LightType.Red);
                        }
                    }
                }

                // Texture in trains must be fixed
                foreach (MaterialDescriptor materialDescriptor in train
                    .GetComponentsInChildren<MaterialDescriptor>())
                {
                    CreatorTemplates.Instantiate(
                        materialDescriptor.gameObject,
                        Mode.Simulation);
                }

                // One crossing per train; the next callback takes the next free crossing.
                break;
            }


            trains.Add(train);
            if (!lockTrain)
            {
                lockTrain = true;
                trainAi = train.GetComponent<JALTALORTrafficAI>();
                trainAi.DeadEndLaneReached += TrafficService_DeadEndLaneReached;
                // CancelInvoke without arguments drops every pending Invoke on this component,
                // including a pending CreateTrafficJamDelayed.
                CancelInvoke();
                Invoke(
                    nameof(UnlockTrainEvent),
                    50f); // Max time lockTrain will be active = train spawn + 50s
            }
        }

        /// <summary>
        /// Unsubscribes itself, so only the first dead-end arrival of the locking train ends the
        /// lock early.
        /// </summary>
        private void TrafficService_DeadEndLaneReached(object sender)
        {
            //Vehicles will disappear if train arrive at the end of the lane  but trafficail won't spam spawn objects, so traici have time to react 
            trainAi.DeadEndLaneReached -= TrafficService_DeadEndLaneReached;
            UnlockTrainEvent();
        }

        /// <summary>
        /// Called from the 50 s timer, from the dead-end handler or from outside. After the lock is
        /// cleared it returns immediately. It hides every placed train and releases the lock.
        /// </summary>
        public void UnlockTrainEvent()
        {
            CancelInvoke();
            if (!lockTrain)
            {
                return;
            }

            foreach (GameObject train in trains)
            {
                train.SetActive(false);
            }

            trains.Clear();
            // Used crossings are only forgotten once every train lane has had a train. Later calls
            // therefore move on to crossings not yet used.
            if (lanesWithTrains.Count ==
                _levelCrossings.Where(c => c.lane != -1).Select(c => c.lane).Distinct().Count())
            {
                lanesWithTrains.Clear();
            }

            lockTrain = false;
        }

        /// <summary>
        /// After the vehicle service respawns the player's vehicle, the finder is re-bound to the
        /// lane manager and told to find its position again.
        /// </summary>
        private void OnCompletedVehicleSpawned()
        {
            if (_playerFinder != null)
            {
                _playerFinder.Initialize(_tsMainManager);
                _playerFinder.VehicleRespawn();
            }
        }

        private void OnVehicleReady()
        {
            _lastVehicleQuery = _vehicleService.LastVehicle.Dynamics;
        }

        #endregion

        #region TrafficLight

        /// <summary>
        /// Pairs each logic light with the graphic light of the same ID, then initialises every
        /// TSTrafficLight in the scene. Dictionary.Add throws if two graphics share an ID. A logic
        /// light with no graphic is left uninitialised.
        /// </summary>
        private void InitializeTrafficLights()
        {
            _trafficLightList = FindObjectsOfType<LogicTrafficLight>();

            GraphicTrafficLight[] graphicTrafficLights = FindObjectsOfType<GraphicTrafficLight>();
            Dictionary<int, GraphicTrafficLight> graphics =
                new Dictionary<int, GraphicTrafficLight>();
            for (int i = 0; i < graphicTrafficLights.Length; i++)
            {
                graphics.Add(graphicTrafficLights[i].ID, graphicTrafficLights[i]);
            }

            for (int i = 0; i < _trafficLightList.Length; i++)
            {
                if (graphics.TryGetValue(
                    _trafficLightList[i]._id,
                    out GraphicTrafficLight graphic))
                {
                    _trafficLightList[i].InitializeTrafficLight(graphic);
                }
            }

            TSTrafficLight[] TSTrafficLights = FindObjectsOfType<TSTrafficLight>();

            for (int i = 0; i < TSTrafficLights.Length; i++)
            {
                TSTrafficLights[i].Initialize();
            }

            graphicTrafficLights = null;
            graphics.Clear();
            graphics = null;
        }

        #endregion

        #region Spawners

        /// <summary>
        /// Hands the startup pool to the spawner and marks the service ready, which also lets
        /// SyncLights start sending. In simulation mode it requests the single CRV used by
        /// SpawnVehicleForOvertaking.
        /// </summary>
        private void InitSpawner()
        {
            TrafficSpawner.InitializeMe(_trafficVehicles);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
            if (IsProductWithTraffic())
            {
                _trafficVehicleFactoryService.Create(
                    TrafficVehicleInfo.Id.CRV,
                    OnVehicleOvertakingSpawn);
            }
        }

        /// <summary>
        /// The pool must exist before the creation callbacks, since each one parents its object
        /// under entitiesPool.
        /// </summary>
        private void InitCrossingEntities()
        {
            CreateEntitiesPool();
            foreach (GameObject crSite in _trafficSetting.CrossingEntities)
            {
                _gameObjectCreationService.NetCreate(crSite, OnNetPoolSpawn);
            }

            _gameObjectCreationService.NetCreate(_trafficSetting.CrashPrefab, OnCrashSpawn);
            _gameObjectCreationService.NetCreate(_trafficSetting.BrokenCarPrefab, OnBrokenCarSpawn);
        }

        /// <summary>
        /// The inactive, far-away parent that holds the entities not in use.
        /// </summary>
        private void CreateEntitiesPool()
        {
            entitiesPool = new GameObject("EntitiesPool");
            entitiesPool.transform.position = new Vector3(5000f, 5000f, 5000f);
            entitiesPool.SetActive(false);
        }

        /// <summary>
        /// Wraps the main vehicle and each trailer in a bounds collider, attaches the spawner and
        /// the player finder to the main vehicle, hooks their lane events and starts the
        /// vehicle-behind scan. Replay mode skips it, so those members stay unset there.
        /// </summary>
        protected virtual void SetVehicleComponents()
        {
            EncapsulateColliderUtility encapsulateColliderUtility = _encapsuleColliderFactory.Create();
            _playerFinder = _playerFinderFactory.Create();
            _playerReservePoints = _playerFinder.gameObject.GetComponent<JALTALORPlayerReservePoints>();

            // Zeroed before AddChild so the collider starts aligned with its new parent.
            encapsulateColliderUtility.gameObject.transform.position = Vector3.zero;
            encapsulateColliderUtility.gameObject.transform.rotation = Quaternion.identity;

            _vehicleService.MainVehicle.AddChild(encapsulateColliderUtility.transform);

            var vehicleBase =
                _vehicleService.MainVehicle.GetComponentInVehicle<VehiclePhysics.VehicleBase>();
            var originalRot = vehicleBase.transform.rotation;
            // The body is briefly set to identity rotation so the child bounds are measured along
            // the vehicle's own axes rather than the world's. The original rotation is restored
            // right after.
            vehicleBase.transform.rotation = Quaternion.identity;

            encapsulateColliderUtility.AddChildBoundsCollider(vehicleBase.gameObject, true);

            vehicleBase.transform.rotation = originalRot;
            encapsulateColliderUtility.gameObject.transform.rotation =
                vehicleBase.transform.rotation;
            // Each trailer gets its own collider, measured the same way around its controller.
            for (int i = 0; i < _vehicleService.Trailers.Length; i++)
            {
                EncapsulateColliderUtility encapsulateColliderUtility2 = _encapsuleColliderFactory.Create();

                encapsulateColliderUtility2.gameObject.transform.position = Vector3.zero;
                encapsulateColliderUtility2.gameObject.transform.rotation = Quaternion.identity;

                _vehicleService.Trailers[i].AddChild(encapsulateColliderUtility2.transform);
                var vehicleBase2 =
                    _vehicleService.Trailers[i]
                        .GetComponentInVehicle<VehiclePhysics.VPVehicleController>();
                var originalRot2 = vehicleBase2.transform.rotation;
                vehicleBase2.transform.rotation = Quaternion.identity;

                encapsulateColliderUtility2.AddChildBoundsCollider(
                    vehicleBase2.gameObject,
                    true);

                vehicleBase2.transform.rotation = originalRot2;
                encapsulateColliderUtility2.gameObject.transform.rotation =
                    vehicleBase2.transform.rotation;
            }

            // Main Vehicle Traffic compoonents
            TrafficSpawner.transform.position = Vector3.zero;
            // The spawner rides with the player's vehicle, so the spawner's placement follows the
            // car.
            _vehicleService.MainVehicle.AddChild(TrafficSpawner.transform);

            _playerFinder.transform.position = Vector3.zero;
            _vehicleService.MainVehicle.AddChild(_playerFinder.transform);
            _playerFinder.LaneChanged += OnPointChanged;
            _playerFinder.ForcedLaneUpdating += OnLaneInfoForcedUpdating;
            _playerReservePoints.StopConnectorFound += OnStopConnectorFound;
            _playerReservePoints.TrafficLightFound += OnTrafficLightFound;

            // Runs for the life of this behaviour, until NetDispose or OnDestroy stops all
            // coroutines.
            StartCoroutine(FindVehicleBehind());
        }

        /// <summary>
        /// Refreshes the shared lane info and raises UpdatedLaneInfo, but only when someone
        /// listens. Without a listener, _currentLaneInfo is not updated on forced updates. A
        /// connector of -1 means the player is on the lane itself.
        /// </summary>
        protected void OnLaneInfoForcedUpdating(LaneChangedEventArgs obj)
        {
            if (UpdatedLaneInfo != null)
            {
                _currentLaneInfo.Id = obj.Lane;
                _currentLaneInfo.Lane = _tsMainManager.lanes[obj.Lane];
                _currentLaneInfo.LaneDirection = obj.LaneDirection;
                _currentLaneInfo.AllowedVehicleTypes =
                    GetVehicleTypesFromLaneInfo(_currentLaneInfo.Lane);
                _currentLaneInfo.Connector = obj.Connector != -1
                    ? _tsMainManager.lanes[obj.Lane].connectors[obj.Connector]
                    : null;
                UpdatedLaneInfo(_currentLaneInfo);
            }
        }

        private void OnYieldConnectorFound(object sender, YieldConnectorEventArgs yieldConnectorEventArgs)
        {
        }

        protected void OnTrafficLightFound(object sender, TrafficLightEventArgs trafficLightEventArgs)
        {
            if (TrafficLightWatched != null)
            {
                TrafficLightWatched(trafficLightEventArgs.TrafficLight);
            }
        }

        protected void OnStopConnectorFound(object sender, StopConnectorEventArgs stopConnectorEventArgs)
        {
            if (StopWatched != null)
            {
                StopWatched(stopConnectorEventArgs.Point);
            }
        }

        /// <summary>
        /// Resolves the reached point on the connector or the lane, refreshes _currentLaneInfo and
        /// raises NewNodeReached. It then checks three things: priority entry onto a point another
        /// car holds, traffic-light connector progress, and forced-stop connector progress.
        /// </summary>
        protected void OnPointChanged(object sender, LaneChangedEventArgs laneChangedEventArgs)
        {
            TSPoints point = laneChangedEventArgs.Connector != -1
                ? _tsMainManager.lanes[laneChangedEventArgs.Lane]
                    .connectors[laneChangedEventArgs.Connector].points[
                        laneChangedEventArgs.Point]
                : _tsMainManager.lanes[laneChangedEventArgs.Lane]
                    .points[laneChangedEventArgs.Point];

            var previousConnector = laneChangedEventArgs.PreviousConnector != -1
                ? _tsMainManager.lanes[laneChangedEventArgs.PreviousLane]
                    .connectors[laneChangedEventArgs.PreviousConnector]
                : null;
            _currentLaneInfo.Id = laneChangedEventArgs.Lane;
            _currentLaneInfo.Lane = _tsMainManager.lanes[laneChangedEventArgs.Lane];
            _currentLaneInfo.LaneDirection = laneChangedEventArgs.LaneDirection;
            _currentLaneInfo.AllowedVehicleTypes =
                GetVehicleTypesFromLaneInfo(_currentLaneInfo.Lane);
            _currentLaneInfo.Connector = laneChangedEventArgs.Connector != -1
                ? _tsMainManager.lanes[laneChangedEventArgs.Lane]
                    .connectors[laneChangedEventArgs.Connector]
                : null;
            OnNewNodeReached(_currentLaneInfo);

            // A non-zero reservation by someone other than the player, with a car attached.
            // Entering it from a lower-priority connector raises PlacedInPriorityNode. Either way
            // the player may then reserve past the priority point.
            if (point.reservationID != 0 && point.reservationID != _playerReservePoints.Id &&
                point.carwhoReserved != null)
            {
                if (previousConnector != null && _currentLaneInfo.Connector != null
                                              && PlacedInPriorityNode != null &&
                                              _currentLaneInfo.Connector.priority >
                                              previousConnector.priority)
                {
                    PlacedInPriorityNode(point);
                }

                _playerReservePoints.AllowedReserveAfterPriority = true;
            }

            if (laneChangedEventArgs.Connector != -1)
            {
                if (_tsMainManager.lanes[laneChangedEventArgs.Lane]
                    .connectors[laneChangedEventArgs.Connector]
                    .connectorReservedByTrafficLight)
                {
                    // The first half of the connector's points counts as crossing the light and
                    // the rest as finishing. With 10 points, points 0–4 raise TrafficLightCrossed
                    // and 5–9 raise TrafficLightFinished.
                    if (laneChangedEventArgs.Point < _tsMainManager.lanes[
                            laneChangedEventArgs.Lane]
                        .connectors[laneChangedEventArgs.Connector].points.Length * 0.5)
                    {
                        if (TrafficLightCrossed != null)
                        {
                            TrafficLightCrossed(
                                _tsMainManager.lanes[laneChangedEventArgs.Lane]
                                    .trafficLight);
                        }
                    }
                    else if (TrafficLightFinished != null)
                    {
                        TrafficLightFinished(
                            _tsMainManager.lanes[laneChangedEventArgs.Lane].trafficLight);
                    }
                }

                if (_tsMainManager.lanes[laneChangedEventArgs.Lane]
                    .connectors[laneChangedEventArgs.Connector].userForcedStop)
                {
                    // A forced stop is crossed at point 1 and finished at the connector's last
                    // point. Other points raise nothing.
                    if (laneChangedEventArgs.Point == 1)
                    {
                        if (StopCrossed != null)
                        {
                            StopCrossed(
                                _tsMainManager.lanes[laneChangedEventArgs.Lane]
                                    .connectors[laneChangedEventArgs.Connector]
                                    .points[laneChangedEventArgs.Point]);
                        }
                    }
                    else if (_tsMainManager.lanes[laneChangedEventArgs.Lane]
                             .connectors[laneChangedEventArgs.Connector].points.Length -
                             1 == laneChangedEventArgs.Point)
                    {
                        if (StopFinished != null)
                        {
                            StopFinished(
                                _tsMainManager.lanes[laneChangedEventArgs.Lane]
                                    .connectors[laneChangedEventArgs.Connector]
                                    .points[laneChangedEventArgs.Point]);
                        }
                    }
                }
            }
        }

        protected virtual void OnNewNodeReached(LaneInfo laneInfo)
        {
            var handler = NewNodeReached;
            if (handler != null)
            {
                handler(laneInfo);
            }
        }

        /// <summary>
        /// Returns each VehicleType value for which HasValue reports a match in the lane's
        /// vehicleType, in enum order.
        /// </summary>
        private List<TSLaneInfo.VehicleType> GetVehicleTypesFromLaneInfo(TSLaneInfo lane)
        {
            var types = Enum.GetValues(typeof(TSLaneInfo.VehicleType));
            var list = new List<TSLaneInfo.VehicleType>();
            for (int i = 0; i < types.Length; i++)
            {
                if (lane.vehicleType.HasValue(types.GetValue(i)))
                {
                    list.Add((TSLaneInfo.VehicleType)types.GetValue(i));
                }
            }

            return list;
        }

        /// <summary>
        /// Walks forward, adding segment lengths until the total reaches distance, so the result is
        /// the first point at or past it. With 5 m segments and distance 12 it moves three points
        /// (15 m). At a lane's end it follows the first Straight connector to point 0 of the next
        /// lane. Without one it returns null.
        /// </summary>
        private Vector3? GetPositionInFrontOfCar(float distance)
        {
            int lane = _playerFinder.laneFound;
            int point = _playerFinder.pointFound;
            float auxDistance = 0;

            while (auxDistance < distance)
            {
                if (lane < _tsMainManager.lanes.Length &&
                    point < _tsMainManager.lanes[lane].points.Length - 1)
                {
                    Vector3 forwardDir = _tsMainManager.lanes[lane].points[point + 1].point -
                                         _tsMainManager.lanes[lane].points[point].point;
                    auxDistance += forwardDir.magnitude;
                    point++;
                }
                else if (point == _tsMainManager.lanes[lane].points.Length - 1)
                {
                    // maybe should be in every connector
                    for (int i = 0; i < _tsMainManager.lanes[lane].connectors.Length; i++)
                    {
                        if (_tsMainManager.lanes[lane].connectors[i].direction ==
                            TSLaneConnector.Direction.Straight)
                        {
                            lane = _tsMainManager.lanes[lane].connectors[i].nextLane;
                            point = 0;
                            break;
                        }
                    }

                    // point stays at the last index when no straight connector exists, so a
                    // non-zero point means the walk cannot continue.
                    if (point != 0)
                    {
                        return null;
                    }
                }
            }

            return _tsMainManager.lanes[lane].points[point].point;
        }

        /// <summary>
        /// Walks backward along the current lane only. It returns null once fewer than two points
        /// remain behind, so a distance reaching past the lane's second point fails.
        /// </summary>
        private Vector3? GetPositionBehindCar(float distance)
        {
            int lane = _playerFinder.laneFound;
            int point = _playerFinder.pointFound;
            float auxDistance = 0;

            while (auxDistance < distance)
            {
                if (lane < _tsMainManager.lanes.Length && point > 1)
                {
                    Vector3 backwardDir = _tsMainManager.lanes[lane].points[point].point -
                                          _tsMainManager.lanes[lane].points[point - 1].point;

                    auxDistance += backwardDir.magnitude;
                    point--;
                }
                else //Node Limit reached. 
                {
                    return null;
                }
            }

            return _tsMainManager.lanes[lane].points[point].point;
        }

        /// <summary>
        /// Forward search used by the crash, broken-car and relative-position calls. On a connector
        /// it starts from the last point of the lane it was found on. Rotation faces along the last
        /// segment walked, and both outputs stay null when the walk cannot continue.
        /// </summary>
        private void GetPositionAndRotationInFrontOf(float distance, out Vector3? position,
            out Quaternion? rotation)
        {
            bool cruzing = _playerFinder.connectorFound != -1;
            int lane = _playerFinder.laneFound;
            int point = cruzing ? _tsMainManager.lanes[lane].points.Length - 1 :
                _playerFinder.pointFound;

            position = null;
            rotation = null;

            Vector3 forwardDir = Vector3.zero;
            float auxDistance = 0;

            while (auxDistance < distance)
            {
                if (lane < _tsMainManager.lanes.Length &&
                    point < _tsMainManager.lanes[lane].points.Length - 1)
                {
                    forwardDir = _tsMainManager.lanes[lane].points[point + 1].point -
                                 _tsMainManager.lanes[lane].points[point].point;
                    auxDistance += forwardDir.magnitude;
                    point++;
                }
                else if (point == _tsMainManager.lanes[lane].points.Length - 1)
                {
                    // maybe should be in every connector
                    for (int i = 0; i < _tsMainManager.lanes[lane].connectors.Length; i++)
                    {
                        if (_tsMainManager.lanes[lane].connectors[i].direction ==
                            TSLaneConnector.Direction.Straight)
                        {
                            lane = _tsMainManager.lanes[lane].connectors[i].nextLane;
                            point = 0;
                            break;
                        }
                    }

                    if (point != 0)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            position = _tsMainManager.lanes[lane].points[point].point;
            rotation = Quaternion.LookRotation(forwardDir.normalized);
        }

        /// <summary>
        /// Like the simpler overload, but also returns lane and point indices. It rejects spots on
        /// lanes shorter than _spawnDistanceMargin and points already reserved by a car. On
        /// failure, position, rotation and the indices stay null.
        /// </summary>
        private void GetPositionAndRotationInFrontOf(float distance, out Vector3? position,
            out Quaternion? rotation,
            out int? pointindex, out int? laneindex, int explicitLane)
        {
            // Returns with nulls if the finder's point is no longer inside its lane.
            int lane = _playerFinder.laneFound;
            int point = _playerFinder.pointFound;
            position = null;
            rotation = null;
            laneindex = null;
            pointindex = null;
            if (point >= _tsMainManager.lanes[lane].points.Length)
            {
                return;
            }

            // If explicitLane is passed, uses it instead of user lane information
            if (explicitLane != -1)
            {
                // Search for the closest point to user lane in explicitLane
                float distanceToPoint = float.PositiveInfinity;
                int closestPointIndex = 0;
                // Picks the explicit lane's point nearest to the player's point, so the walk
                // starts level with the player on the neighbouring lane.
                for (int i = 0; i < _tsMainManager.lanes[explicitLane].points.Length; i++)
                {
                    var dis = _tsMainManager.lanes[explicitLane].points[i].point -
                              _tsMainManager.lanes[lane].points[point].point;
                    if (dis.magnitude < distanceToPoint)
                    {
                        distanceToPoint = dis.magnitude;
                        closestPointIndex = i;
                    }
                }

                lane = explicitLane;
                point = closestPointIndex;
            }

            Vector3 forwardDir = Vector3.zero;
            float auxDistance = 0;

            while (auxDistance < distance)
            {
                if (lane < _tsMainManager.lanes.Length &&
                    point < _tsMainManager.lanes[lane].points.Length - 1)
                {
                    forwardDir = _tsMainManager.lanes[lane].points[point + 1].point -
                                 _tsMainManager.lanes[lane].points[point].point;
                    auxDistance += forwardDir.magnitude;
                    point++;
                }
                else if (point == _tsMainManager.lanes[lane].points.Length - 1)
                {
                    // maybe should be in every connector
                    for (int i = 0; i < _tsMainManager.lanes[lane].connectors.Length; i++)
                    {
                        if (_tsMainManager.lanes[lane].connectors[i].direction ==
                            TSLaneConnector.Direction.Straight)
                        {
                            lane = _tsMainManager.lanes[lane].connectors[i].nextLane;
                            point = 0;
                            break;
                        }
                    }

                    if (point != 0)
                    {
                        return;
                    }
                }
            }

            // If found lane is too short or lane is occupied by another car
            if (_tsMainManager.lanes[lane].totalDistance < _spawnDistanceMargin ||
                _tsMainManager.lanes[lane].points[point].carwhoReserved != null)
            {
                return;
            }

            // Only a successful search reaches the unreserve coroutine, which releases the
            // player's reserved points.
            position = _tsMainManager.lanes[lane].points[point].point;
            rotation = Quaternion.LookRotation(forwardDir.normalized);
            laneindex = lane;
            pointindex = point;

            // Enable rearend situation
            coroutineService.StartCoroutine(this, _playerReservePoints.UnReservePointsImmediate());
        }

        /// <summary>
        /// backwardDir runs from the earlier point to the later one, so the returned rotation faces
        /// the lane's direction of travel even though the walk goes backwards.
        /// </summary>
        private void GetPositionAndRotationBehind(float distance, out Vector3? position,
            out Quaternion? rotation)
        {
            int lane = _playerFinder.laneFound;
            int point = _playerFinder.pointFound;
            float auxDistance = 0;
            Vector3 backwardDir = Vector3.zero;
            position = null;
            rotation = null;
            while (auxDistance < distance)
            {
                if (lane < _tsMainManager.lanes.Length && point > 1)
                {
                    backwardDir = _tsMainManager.lanes[lane].points[point].point -
                                  _tsMainManager.lanes[lane].points[point - 1].point;
                    auxDistance += backwardDir.magnitude;
                    point--;
                }
                else //Node Limit reached. 
                {
                    return;
                }
            }

            position = _tsMainManager.lanes[lane].points[point].point;
            rotation = Quaternion.LookRotation(backwardDir.normalized);
        }

        /// <summary>
        /// Example: from point 10 with 4 m segments and distance 10, the walk goes 10→9 (4 m), 9→8
        /// (8 m), 8→7 (12 m). Position is points[7], laneindex is the player's lane and pointindex
        /// is 8.
        /// </summary>
        private void GetPositionAndRotationBehind(float distance, out Vector3? position,
            out Quaternion? rotation,
            out int? pointindex, out int? laneindex)
        {
            int lane = _playerFinder.laneFound;
            int point = _playerFinder.pointFound;
            float auxDistance = 0;
            Vector3 backwardDir = Vector3.zero;
            position = null;
            rotation = null;
            pointindex = null;
            laneindex = null;
            while (auxDistance < distance)
            {
                if (lane < _tsMainManager.lanes.Length && point > 1)
                {
                    backwardDir = _tsMainManager.lanes[lane].points[point].point -
                                  _tsMainManager.lanes[lane].points[point - 1].point;
                    auxDistance += backwardDir.magnitude;
                    point--;
                }
                else //Node Limit reached. 
                {
                    return;
                }
            }

            position = _tsMainManager.lanes[lane].points[point].point;
            rotation = Quaternion.LookRotation(backwardDir.normalized);
            laneindex = lane;
            pointindex = point + 1; // this point is behind
        }

        /// <summary>
        /// Finds the exact spot distance metres ahead by interpolating inside the last segment,
        /// then offsets it to the right of the lane and faces it back across the lane. It refuses
        /// while the player is on a connector.
        /// </summary>
        private void GetPositionAndRotationCrossEntity(
            float distance,
            out Vector3? position,
            out Quaternion? rotation,
            float lateraldistance = 5f)
        {
            int lane = _playerFinder.laneFound;
            int point = _playerFinder.pointFound;

            position = null;
            rotation = null;

            Vector3 forwardDir = Vector3.zero;
            Vector3 destPoint = Vector3.zero;

            float auxDist = 0f;
            float distForAux = 0f;
            if (_playerFinder.connectorFound != -1)
            {
                return;
            }

            while (auxDist < distance)
            {
                if (lane < _tsMainManager.lanes.Length &&
                    point < _tsMainManager.lanes[lane].points.Length - 1)
                {
                    // Calculem punt seguent
                    forwardDir = _tsMainManager.lanes[lane].points[point + 1].point -
                                 _tsMainManager.lanes[lane].points[point].point;

                    // Si es punt seguent superjem el punt entre el punt actual i el punt seguent
                    if (distance <= auxDist + forwardDir.magnitude)
                    {
                        // Example: distance 50 with 20 m segments goes past two segments (40 m),
                        // then 10 m into the third.
                        distForAux = distance - auxDist;
                        destPoint = _tsMainManager.lanes[lane].points[point].point +
                                    forwardDir.normalized *
                                    distForAux;
                        break;
                    }

                    auxDist += forwardDir.magnitude;
                    point++;
                }
                else if (point == _tsMainManager.lanes[lane].points.Length - 1)
                {
                    // maybe should be in every connector
                    for (int i = 0; i < _tsMainManager.lanes[lane].connectors.Length; i++)
                    {
                        if (_tsMainManager.lanes[lane].connectors[i].direction ==
                            TSLaneConnector.Direction.Straight)
                        {
                            lane = _tsMainManager.lanes[lane].connectors[i].nextLane;
                            point = 0;
                            break;
                        }
                    }

                    if (point != 0)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Cross(up, forward) is the lane's right-hand side in Unity's coordinates. The entity
            // stands there and faces left, toward the lane.
            Vector3 latDir = Vector3.Cross(Vector3.up, forwardDir).normalized;

            // Sense de que girem
            var fwd = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Forward;
            Vector3 carPos = _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;

            // If the finder's point lies behind the car, the spot is pushed forward by the
            // finder's distance to that point. The dot product uses the raw offset, so the -0.3
            // threshold scales with that offset's length.
            if (Vector3.Dot(
                _tsMainManager.lanes[_playerFinder.laneFound]
                    .points[_playerFinder.pointFound].point - carPos,
                fwd) < -0.3f)
            {
                destPoint += (forwardDir.normalized * (_playerFinder.CurrentDistanceToPoint));
            }

            position = destPoint + (latDir * lateraldistance);
            rotation = Quaternion.LookRotation(latDir * -1);
        }

        /// <summary>
        /// Reads TRAFFIC_INTENSITY with the invariant culture, so "0.5" parses as one half whatever
        /// the machine locale. Assigning the property already runs SetTrafficIntensity(float), and
        /// Amount is then set again here. First throws InvalidOperationException if the scenario
        /// value is not in the parameter database.
        /// </summary>
        private void SetTrafficIntensity()
        {
            if (_contextService.OriginalExerciseParameteres.TryGetValue(
                "TRAFFIC_INTENSITY",
                out string intensity))
            {
                TrafficIntensity = float.Parse(
                    intensity,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture);

                if (_contextService.OriginalExerciseParameteres.TryGetValue(
                    "SCENARIO",
                    out string scenary))
                {
                    ExerciseParamValue exerciseScenarySelected =
                        _configuration.OriginalSimParametersDB.GetParamByID(
                            "SCENARIO").Values.First(x => x.Value.Equals(scenary));
                    // The total amount is scaled by the exercise intensity. A total of 40 at
                    // intensity 0.5 gives 20. A scenario whose HasTraffic is not "1" gets 0 cars.
                    TrafficSpawner.Amount = exerciseScenarySelected.HasTraffic.Equals("1")
                        ? Mathf.RoundToInt(
                            TrafficSpawner.totalAmountOfCars * Mathf.Clamp(TrafficIntensity, 0, 1))
                        : 0;
                }
            }
        }

        #endregion

        #region Event Actions

        /// <summary>
        /// Once a second, walks back from the player's point on the same lane and reports the first
        /// reserved point's car through VehicleBehind, with the summed distance and whether it
        /// carries the emergency tag. The walk stops after the first point at or past 10 m. With 4
        /// m segments it checks three points (4, 8 and 12 m).
        /// </summary>
        protected IEnumerator FindVehicleBehind()
        {
            while (true)
            {
                int lane = _playerFinder.laneFound;
                int point = _playerFinder.pointFound;

                TSLaneInfo myLane = _tsMainManager.lanes[lane];

                float auxDistance = 0.0f;

                for (int i = point; i > 0; i--)
                {
                    // Skips indices outside the lane's point array.
                    if (myLane.points.Length <= (i - 1))
                    {
                        continue;
                    }

                    TSPoints pointIn = myLane.points[i - 1];

                    if (_tsMainManager.lanes.Length <= lane ||
                        myLane.points.Length <= i)
                    {
                        break;
                    }

                    auxDistance += (myLane.points[i].point - pointIn.point).magnitude;

                    if (pointIn != null && pointIn.carwhoReserved != null)
                    {
                        var trafficCar = pointIn.carwhoReserved;
                        var data = new VehicleAroundEventsArg(
                            new TrafficVehicleData(
                                trafficCar.myVehicleType,
                                trafficCar.CarSpeed,
                                trafficCar.carDepth,
                                trafficCar.carHeight), auxDistance,
                            trafficCar.currenPoint);

                        if (trafficCar.GetComponent<MultiTag>() != null)
                        {
                            if (MultiTagUtils.HasTag(
                                trafficCar.gameObject,
                                Tags.Emergency))
                            {
                                data.IsEmergencyCar = true;
                            }
                        }

                        if (VehicleBehind != null)
                        {
                            VehicleBehind(data);
                        }

                        break;
                    }

                    if (auxDistance >= 10)
                        break;
                }

                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Returns the first connector of originLane whose nextLane is endLane when compared with
        /// ==, or null if none leads there.
        /// </summary>
        public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane,
            TSLaneInfo endLane)
        {
            for (var i = 0; i < originLane.connectors.Length; ++i)
            {
                var index = originLane.connectors[i].nextLane;
                if (_tsMainManager.lanes[index] == endLane)
                {
                    return originLane.connectors[i];
                }
            }

            return null;
        }

        #endregion

        #region API

        /// <summary>
        /// Takes the first spawner car of that type even if it is already active. First throws when
        /// the spawner has none.
        /// </summary>
        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType,
            int laneindex)
        {
            var car = TrafficSpawner.TrafficCars.First(
                item => item.myVehicleType == trafficentityType);

            SpawnOnNet(car, laneindex);
        }

        /// <summary>
        /// Like the overload above, but it uses only an inactive car and also returns it.
        /// </summary>
        public void SpawnTrafficEntity(
            TSLaneInfo.VehicleType trafficentityType,
            int laneindex,
            out TSTrafficAI entity)
        {
            var car = TrafficSpawner.TrafficCars.First(
                item => item.myVehicleType == trafficentityType && !item.gameObject
                            .activeInHierarchy);
            SpawnOnNet(car, laneindex);
            entity = car;
        }

        public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType,
            Vector3 pos,
            Quaternion rot,
            int laneIndex,
            int pointIndex, out TSTrafficAI entity)
        {
            var car = TrafficSpawner.TrafficCars.First(
                item => item.myVehicleType == trafficentityType && !item.gameObject
                            .activeInHierarchy);
            TrafficSpawner.AddCarAtPositionWithRotation(
                (JALTALORTrafficAI)car,
                pos,
                rot,
                laneIndex,
                pointIndex);
            entity = car;
        }

        /// <summary>
        /// Coroutine that reuses an inactive pooled vehicle of the id or asks the factory for one.
        /// It polls each frame until the creation callback sets it, places it at the lane start and
        /// stores it in output. New vehicles join runtimePool, so ReleaseTrafficEntity later parks
        /// them instead of removing them.
        /// </summary>
        public IEnumerator<float> SpawnTrafficEntity(
            TrafficVehicleInfo.Id id,
            int laneindex,
            CoroutineResult<TSTrafficAI> output)
        {
            if (!runtimePool.ContainsKey(id))
            {
                runtimePool[id] = new List<TSTrafficAI>();
            }

            TSTrafficAI vehicle = null;
            if (runtimePool[id].Exists(item => !item.gameObject.activeInHierarchy))
            {
                vehicle =
                    runtimePool[id].First(item => !item.gameObject.activeInHierarchy);
            }
            else
            {
                FactoryService.Create(
                    id,
                    go =>
                    {
                        vehicle = go.GetComponent<TSTrafficAI>();
                        runtimePool[id].Add(vehicle);
                    });
            }

            while (vehicle == null)
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            SpawnOnNet(vehicle, laneindex);
            output.result = vehicle;
        }

        /// <summary>
        /// Same pooling as the lane-start version, but places the vehicle at the given pose and
        /// indices and waits one more frame after storing the result.
        /// </summary>
        public IEnumerator<float> SpawnTrafficEntity(
            TrafficVehicleInfo.Id id,
            Vector3 pos,
            Quaternion rot,
            int laneindex,
            int pointIndex,
            CoroutineResult<TSTrafficAI> output)
        {
            if (!runtimePool.ContainsKey(id))
            {
                runtimePool[id] = new List<TSTrafficAI>();
            }

            TSTrafficAI vehicle = null;
            if (runtimePool[id].Exists(item => !item.gameObject.activeInHierarchy))
            {
                vehicle =
                    runtimePool[id].First(item => !item.gameObject.activeInHierarchy);
            }
            else
            {
                FactoryService.Create(
                    id,
                    go =>
                    {
                        vehicle = go.GetComponent<TSTrafficAI>();
                        runtimePool[id].Add(vehicle);
                    });
            }

            while (vehicle == null)
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            TrafficSpawner.AddCarAtPositionWithRotation(
                (JALTALORTrafficAI)vehicle,
                pos,
                rot,
                laneindex,
                pointIndex);
            output.result = vehicle;

            yield return CoroutineUtils.WaitForTheNextFrame();
        }

        /// <summary>
        /// Places a car at the lane's starting point, facing toward point 1, so the lane needs at
        /// least two points.
        /// </summary>
        private void SpawnOnNet(TSTrafficAI car, int laneIndex)
        {
            Quaternion targetrotation = Quaternion.LookRotation(
                (_tsMainManager.lanes[laneIndex].points[1].point -
                 _tsMainManager.lanes[laneIndex]
                     .StartingPoint).normalized);
            TrafficSpawner.AddCarAtPositionWithRotation(
                (JALTALORTrafficAI)car,
                _tsMainManager.lanes[laneIndex].StartingPoint,
                targetrotation,
                laneIndex,
                0);
        }

        public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex)
        {
            Quaternion targetrotation = Quaternion.LookRotation(
                (_tsMainManager.lanes[laneindex].points[1].point -
                 _tsMainManager.lanes[laneindex]
                     .StartingPoint).normalized);
            TrafficSpawner.AddCarAtPositionWithRotation(
                (JALTALORTrafficAI)vehicleAi,
                _tsMainManager.lanes[laneindex].StartingPoint,
                targetrotation,
                laneindex,
                0);
        }

        /// <summary>
        /// Vehicles from runtimePool are only hidden and parked for reuse; any other vehicle is
        /// handed back to the spawner.
        /// </summary>
        public void ReleaseTrafficEntity(TSTrafficAI entity)
        {
            foreach (TrafficVehicleInfo.Id vehicleId in runtimePool.Keys)
            {
                if (runtimePool[vehicleId].Contains(entity))
                {
                    entity.gameObject.SetActive(false);
                    entity.gameObject.transform.position =
                        _configuration.GetSetting<BasicScenerySetting>()
                            .unusedAssetsPosition;
                    return;
                }
            }

            TrafficSpawner.RemoveCar(entity);
        }

        public IEnumerator Reboot()
        {
            ClearCrossingEntities();
            yield break;
        }

        /// <summary>
        /// Removes every spawner car, then raises OnTrafficCleared.
        /// </summary>
        public void ClearTraffic()
        {
            TrafficSpawner.RemoveAllCars();

            if (OnTrafficCleared != null)
            {
                OnTrafficCleared();
            }
        }

        /// <summary>
        /// Moves every spawned entity back to the inactive pool, parks placed trains far away and
        /// returns the crash, broken car and jam vehicles. Child 0 is taken each time because
        /// reparenting removes it from the container, so the next child moves to index 0. The count
        /// is read once before the loop.
        /// </summary>
        public void ClearCrossingEntities()
        {
            int count = _spawnedEntitiesContainer.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                if (ObjectUtil.IsNotNull(
                    _spawnedEntitiesContainer.transform.GetChild(0)
                        .GetComponent<JALTALORTrafficSimpleCar>()))
                {
                    _spawnedEntitiesContainer.transform.GetChild(0)
                        .GetComponent<JALTALORTrafficSimpleCar>()
                        .NoEnviromentEvent();
                    _spawnedEntitiesContainer.transform.GetChild(0).gameObject
                        .SetActive(false);
                }


                // Every spawned entity goes back to the inactive pool, including ones that have no
                // JALTALORTrafficSimpleCar.
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                    entitiesPool.transform,
                    _spawnedEntitiesContainer.transform.GetChild(0));
            }

            if (OnCrossingEntityCleared != null)
            {
                OnCrossingEntityCleared();
            }

            // Trains stay in the trains list, and lockTrain is unchanged here.
            foreach (var train in trains)
            {
                train.GetComponent<TSTrafficAI>().players
                    .Clear(); // Set again colliders should be repeated for each tl
                train.GetComponent<TSTrafficAI>().fullStop =
                    false; // Set again colliders should be repeated for each tl
                train.GetComponent<TSTrafficAI>().ForcedRespawn =
                    false; // Set again colliders should be repeated for each tl
                // Parked 5000 units away on each axis.
                train.transform.position = new Vector3(5000f, 5000f, 5000f);
                // Té una gran importancia en el lock de simulacions
            }

            lanesWithTrains.Clear();

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                entitiesPool.transform,
                brokenCar.transform);
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                entitiesPool.transform,
                crash.transform);

            ResetJamVehicles();
        }

        /// <summary>
        /// Sets Amount to totalAmountOfCars × intensity clamped to 0..1 when the scenario has
        /// traffic. With 30 cars, intensity 0.7 gives 21 and intensity 1.4 gives 30. Intensity near
        /// zero clears traffic. Without a SCENARIO parameter nothing happens and no event fires.
        /// </summary>
        private void SetTrafficIntensity(float intensity)
        {
            if (TrafficIntensityLocked)
            {
                SendError(NetError.TRAFFIC);
                return;
            }

            if (_contextService.OriginalExerciseParameteres.TryGetValue(
                "SCENARIO",
                out string scenary))
            {
                ExerciseParamValue exerciseScenarySelected =
                    _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO")
                        .Values.First(x => x.Value.Equals(scenary));
                TrafficSpawner.Amount = exerciseScenarySelected.HasTraffic.Equals("1")
                    ? Mathf.RoundToInt(
                        TrafficSpawner.totalAmountOfCars * Mathf.Clamp(intensity, 0, 1))
                    : 0;

                if (Mathf.Approximately(intensity, 0))
                {
                    ClearTraffic();
                }

                if (OnTrafficIntensityChanged != null)
                {
                    OnTrafficIntensityChanged(intensity);
                }

                // Stored with two decimals, and a comma decimal separator from the current culture
                // becomes a dot.
                _contextService.ModifiedExerciseParameteres["TRAFFIC_INTENSITY"] =
                    intensity.ToString("0.00").Replace(",", ".");
            }
        }

        /// <summary>
        /// Places the crash at a difficulty-based distance ahead. It succeeds only when a spot is
        /// found and the player is within _spawnDistanceMargin of the finder's current point;
        /// otherwise a TRAFFIC_ENTITIES error is sent.
        /// </summary>
        public void SpawnAccidentByDifficulty(TDifficulty diff)
        {
            Vector3? position = null;
            Quaternion? rotation = null;
            GetPositionAndRotationInFrontOf(
                GetDistanceByDifficulty(diff),
                out position,
                out rotation);

            if (position != null && rotation != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                crash.SetActive(true);
                crash.transform.position = position.Value;
                crash.transform.rotation = rotation.Value;
                crash.transform.parent = _spawnedEntitiesContainer.transform;

                if (OnSpawnAccident != null)
                    OnSpawnAccident();
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        /// <summary>
        /// Same placement for an explicit distance, without the player-to-point margin check.
        /// </summary>
        public void SpawnAccidentByDistance(float distance)
        {
            Vector3? position = null;
            Quaternion? rotation = null;
            GetPositionAndRotationInFrontOf(distance, out position, out rotation);

            if (position != null && rotation != null)
            {
                crash.SetActive(true);
                crash.transform.position = position.Value;
                crash.transform.rotation = rotation.Value;
                crash.transform.parent = _spawnedEntitiesContainer.transform;

                if (OnSpawnAccident != null)
                    OnSpawnAccident();
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        /// <summary>
        /// Same rules as the difficulty-based crash, applied to the broken car and its event.
        /// </summary>
        public void SpawnBrokenCarByDifficulty(TDifficulty diff)
        {
            Vector3? position = null;
            Quaternion? rotation = null;
            GetPositionAndRotationInFrontOf(
                GetDistanceByDifficulty(diff),
                out position,
                out rotation);
            if (position != null && rotation != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                brokenCar.SetActive(true);
                brokenCar.transform.position = position.Value;
                brokenCar.transform.rotation = rotation.Value;
                brokenCar.transform.parent = _spawnedEntitiesContainer.transform;

                if (OnSpawnBrokenCar != null)
                    OnSpawnBrokenCar();
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        public void SpawnBrokenCarByDistance(float distance)
        {
            Vector3? position = null;
            Quaternion? rotation = null;
            GetPositionAndRotationInFrontOf(distance, out position, out rotation);
            if (position != null && rotation != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                brokenCar.SetActive(true);
                brokenCar.transform.position = position.Value;
                brokenCar.transform.rotation = rotation.Value;
                brokenCar.transform.parent = _spawnedEntitiesContainer.transform;

                if (OnSpawnBrokenCar != null)
                    OnSpawnBrokenCar();
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        /// <summary>
        /// Places an emergency vehicle behind the player, at the combined vehicle length plus
        /// distance. Length 12 m and distance 10 give a 22 m search. The factory always builds an
        /// Ambulance, and vType is only passed to OnVehicledSpawned. Placement happens later in
        /// OnEmergencySpawn from the stored target fields.
        /// </summary>
        public void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car,
            float distance = 10f)
        {
            float length = CalculateVehicleLength();
            float speed =
                _vehicleService.MainVehicle.Dynamics.VehicleRigidbody
                                .SpeedInKilometersPerHour();
            distance = length + (distance);

            GetPositionAndRotationBehind(
                distance,
                out _targetposition,
                out _targetrotation,
                out _pointindex,
                out _laneindex);
            if (_targetposition != null && _targetrotation != null &&
                _laneindex != null && _pointindex != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                _trafficVehicleFactoryService.Create(
                    TrafficVehicleInfo.Id.Ambulance,
                    OnEmergencySpawn);
                if (OnVehicledSpawned != null)
                    OnVehicledSpawned(vType);
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        /// <summary>
        /// Requests one train per level crossing. The lock is set only when the first train
        /// arrives, so every request of one call goes ahead, and each arrival claims its own free
        /// crossing.
        /// </summary>
        public void SpawnTrainInLevelCrossing()
        {
            if (lockTrain)
                return;

            foreach (LevelCrossingDescriptor site in _levelCrossings)
            {
                _trafficVehicleFactoryService.Create(
                    TrafficVehicleInfo.Id.Train, OnTrainSpawn);
            }
        }

        /// <summary>
        /// Activates the first pooled entity of the type and detaches it. It is not positioned
        /// here; only its target pose is recorded by name, with lane and point of -1.
        /// </summary>
        public void SpawnCrossingEntityByDistance(
            TCrossingEntityType cType = TCrossingEntityType.pedestrian,
            float distance = 50f)
        {
            Vector3? position = null;
            Quaternion? rotation = null;
            GetPositionAndRotationCrossEntity(distance, out position, out rotation, 5f);

            if (position != null && rotation != null)
            {
                GameObject entity =
                    allEntities.Find(item => item.GetComponent<CrossingEntityMovement>()
                                                 .Type == cType);
                entity.gameObject.SetActive(true);
                entity.transform.parent = null;

                _netSpawningObjects[entity.name] =
                    new TargetTransform(position.Value, rotation.Value, -1, -1);

                if (OnCrossingEntitySpawned != null)
                    OnCrossingEntitySpawned(cType);
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        /// <summary>
        /// Uses difficulty-based distances ahead and across. It also sets the shared
        /// Autodestroy_time to 6 s plus the crossing time, with 15 s as the minimum. With a 10 m
        /// lateral distance at 5 km/h that is 6 + 7.2 = 13.2 s, raised to 15 s.
        /// </summary>
        public void SpawnCrossingEntityByDifficulty(
            TCrossingEntityType cType = TCrossingEntityType.pedestrian,
            TDifficulty diff = TDifficulty.Easy)
        {
            Vector3? position = null;
            Quaternion? rotation = null;

            GameObject entity =
                allEntities.Find(item => item.GetComponent<CrossingEntityMovement>()
                                             .Type == cType);

            CrossingEntityMovement crossingEntity =
                entity.GetComponent<CrossingEntityMovement>();

            Vector2 dists = GetDistancesByDifficulty(
                diff,
                entity.GetComponent<CrossingEntityMovement>());
            // y is the lateral distance

            GetPositionAndRotationCrossEntity(dists.x, out position, out rotation, dists.y);

            if (position != null && rotation != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin)
            {
                CrossingEntityMovement.Autodestroy_time = Mathf.Max(
                    15,
                    6 + 3.6f * dists.y /
                    crossingEntity.kmhSpeed); // added security window to seconds

                entity.GetComponent<CrossingEntityMovement>().Active(entitiesPool);
                entity.transform.position = position.Value;
                entity.transform.rotation = rotation.Value;
                entity.transform.parent = _spawnedEntitiesContainer.transform;

                if (OnCrossingEntitySpawned != null)
                    OnCrossingEntitySpawned(cType);
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        public LaneInfo CurrentLaneInfo()
        {
            return _currentLaneInfo;
        }

        #endregion

        #region Utils

        /// <summary>
        /// Reaction distance (0.75 s at current speed) plus theoretical braking, floored at 16 m,
        /// then scaled: Easy ×3, Medium ×1.2, Hard ×0.8, and unchanged for any other value. At 20
        /// m/s with 30 m braking: 15 + 30 = 45, giving Easy 135, Medium 54, Hard 36. At a
        /// standstill Easy gives 48.
        /// </summary>
        private float GetDistanceByDifficulty(TDifficulty diff)
        {
            float distance = 16f;

            float theoricalLegDistanceSpeed =
                _vehicleService.MainVehicle.Dynamics.VehicleRigidbody
                               .SpeedInMeterPerSecond() * 0.75f +
                _vehicleService.MainVehicle.Dynamics
                               .TheoricalBrakingDistanceInMeters();
            if (theoricalLegDistanceSpeed <= distance)
            {
                theoricalLegDistanceSpeed = distance;
            }

            switch (diff)
            {
                case TDifficulty.Easy:
                    theoricalLegDistanceSpeed += theoricalLegDistanceSpeed * 2f;
                    break;
                case TDifficulty.Medium:
                    theoricalLegDistanceSpeed += theoricalLegDistanceSpeed * 0.2f;
                    break;
                case TDifficulty.Hard:
                    theoricalLegDistanceSpeed -= theoricalLegDistanceSpeed * 0.2f;
                    break;
            }

            return theoricalLegDistanceSpeed;
        }

        /// <summary>
        /// x is the distance ahead. y is how far the entity walks, at its own speed, in the time
        /// the car needs to get there, with the car's speed taken as at least 1 m/s. Example: 54 m
        /// at 20 m/s takes 2.7 s, and an entity at 36 km/h (10 m/s) covers 27 m.
        /// </summary>
        private Vector2 GetDistancesByDifficulty(TDifficulty diff,
            CrossingEntityMovement crossingEntity)
        {
            float speedInMeterPerSecond =
                _vehicleService.MainVehicle.Dynamics.VehicleRigidbody
                    .SpeedInMeterPerSecond();
            if (speedInMeterPerSecond <= 1)
            {
                speedInMeterPerSecond = 1;
            }

            float distance = GetDistanceByDifficulty(diff);
            float time = distance / speedInMeterPerSecond;
            float lateralDistance = crossingEntity.kmhSpeed * 10 / 36 * time;

            return new Vector2(distance, lateralDistance);
        }

        /// <summary>
        /// A positive distance searches ahead. Zero or negative searches behind by the vehicle
        /// length plus its absolute value.
        /// </summary>
        public void GetPositionRelativeToUserVehicle(
            float distance,
            out Vector3? position, out Quaternion? rotation)
        {
            if (distance > 0)
            {
                GetPositionAndRotationInFrontOf(distance, out position, out rotation);
            }
            else
            {
                distance = CalculateVehicleLength() + (-distance);
                GetPositionAndRotationBehind(distance, out position, out rotation);
            }
        }

        /// <summary>
        /// Straight-line distance between the main vehicle's position and the last vehicle's
        /// position, such as a trailer's.
        /// </summary>
        private float CalculateVehicleLength()
        {
            Vector3 PosMain =
                _vehicleService.MainVehicle.Dynamics.VehicleTransform.Position;
            Vector3 posLast = _lastVehicleQuery.VehicleTransform.Position;

            return (PosMain - posLast).magnitude;
        }

        /// <summary>
        /// Returns the lane's localized maximum speed. It returns positive infinity when there is
        /// no manager or lane table, when the finder's lane is out of range, or when the lane
        /// allows pedestrians.
        /// </summary>
        public float GetUserLaneSpeed()
        {
            float speed;
            var laneId = _playerFinder.laneFound;

            if (_tsMainManager == null || _tsMainManager.lanes == null)
            {
                return float.PositiveInfinity;
            }

            if (laneId < 0 || laneId >= _tsMainManager.lanes.Length)
            {
                speed = float.PositiveInfinity;
            }
            else
            {
                if (_tsMainManager.lanes != null &&
                    (_tsMainManager.lanes[laneId].vehicleType &
                     TSLaneInfo.VehicleType.pedestrian) <= 0)
                {
                    speed = _tsMainManager.lanes[laneId].localizedMaxSpeed;
                }
                else
                {
                    speed = float.PositiveInfinity;
                }
            }

            return speed;
        }

        #endregion

        #region Exercice Traffic

        /// <summary>
        /// The distance argument is replaced by the Easy difficulty distance. The pooled CRV is
        /// placed on a non-pedestrian lane ahead, at a spot that passes the explicit-lane search's
        /// checks.
        /// </summary>
        public void SpawnVehicleForOvertaking(float distance = 10f)
        {
            distance = GetDistanceByDifficulty(TDifficulty.Easy);

            GetPositionAndRotationInFrontOf(
                distance,
                out _targetposition,
                out _targetrotation,
                out _pointindex,
                out _laneindex, -1);

            if (_targetposition != null && _targetrotation != null && _laneindex != null &&
                _pointindex != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin &&
                (_tsMainManager.lanes[_laneindex.Value].vehicleType &
                 TSLaneInfo.VehicleType.pedestrian) <= 0)
            {
                EnableOvertakingVehicle(overtakingVehicle);
            }
            else
            {
                SendError(NetError.TRAFFIC_ENTITIES);
            }
        }

        /// <summary>
        /// Same search and checks as the overtaking spawn, but it requests a Mixta3CX and sends no
        /// error when the checks fail.
        /// </summary>
        public void SpawnSlowVehicle(float distance = 10f)
        {
            distance = GetDistanceByDifficulty(TDifficulty.Easy);

            GetPositionAndRotationInFrontOf(
                distance,
                out _targetposition,
                out _targetrotation,
                out _pointindex,
                out _laneindex, -1);

            if (_targetposition != null && _targetrotation != null && _laneindex != null &&
                _pointindex != null &&
                _playerFinder.CurrentDistanceToPoint <= _spawnDistanceMargin &&
                (_tsMainManager.lanes[_laneindex.Value].vehicleType &
                 TSLaneInfo.VehicleType.pedestrian) <= 0)
            {
                _trafficVehicleFactoryService.Create(
                    TrafficVehicleInfo.Id.Mixta3CX,
                    OnSlowVehicleSpawn);
            }
        }

        /// <summary>
        /// Places the slow vehicle from the stored targets while inactive, then shows it.
        /// </summary>
        private void OnSlowVehicleSpawn(GameObject vehicle)
        {
            vehicle.SetActive(false);
            TrafficSpawner.AddCarAtPositionWithRotation(
                vehicle.GetComponent<JALTALORTrafficAI>(),
                _targetposition.Value,
                _targetrotation.Value,
                _laneindex.Value,
                _pointindex.Value);
            vehicle.transform.parent = _spawnedEntitiesContainer.transform;
            vehicle.SetActive(true);
            vehicle.GetComponent<TrafficParticleEmmiter>().Initialize();
        }

        /// <summary>
        /// Creates the pool if needed, since the no-traffic start path never runs
        /// InitCrossingEntities.
        /// </summary>
        private void OnVehicleOvertakingSpawn(GameObject go)
        {
            if (entitiesPool == null)
            {
                CreateEntitiesPool();
            }

            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(
                entitiesPool.transform,
                go.transform);

            overtakingVehicle = go;
            go.GetComponent<TrafficParticleEmmiter>().Initialize();
        }

        /// <summary>
        /// Clears the pooled car's stored players, stop flag and waypoint reservations so it starts
        /// fresh. It then places the car with its top speed at 80% of the lane's localized maximum:
        /// 50 gives 40.
        /// </summary>
        private void EnableOvertakingVehicle(GameObject go)
        {
            go.SetActive(false);
            go.GetComponent<TSTrafficAI>().players
                .Clear(); // Set again colliders should be repeated for each tl
            go.GetComponent<TSTrafficAI>().fullStop =
                false; // Set again colliders should be repeated for each tl
            if (ObjectUtil.IsNotNull(go.GetComponent<TSTrafficAI>().NavigateToWaypoints))
            {
                go.GetComponent<TSTrafficAI>().NavigateToWaypoints.UnreserveAll(
                    true,
                    false);
            }

            go.GetComponent<TSTrafficAI>()._maxCarSpeed =
                _tsMainManager.lanes[_laneindex.Value].localizedMaxSpeed * 0.8f;

            TrafficSpawner.AddCarAtPositionWithRotation(
                go.GetComponent<JALTALORTrafficAI>(),
                _targetposition.Value,
                _targetrotation.Value,
                _laneindex.Value,
                _pointindex.Value);
            go.transform.parent = _spawnedEntitiesContainer.transform;
            go.SetActive(true);
        }

        /// <summary>
        /// Limits the car to 10 and marks it jammed, places it at the stored targets and rebuilds
        /// its navigation state on the target lane. Offset is -1 only on a lane with a right link
        /// but no left link; otherwise it is 1.
        /// </summary>
        private void EnableJamVehicle(GameObject go)
        {
            go.GetComponent<JALTALORTrafficAI>()._maxCarSpeed = 10f;
            go.GetComponent<JALTALORTrafficAI>().jammed = true;
            jamVehicles.Add(go);

            TrafficSpawner.AddCarAtPositionWithRotation(
                go.GetComponent<JALTALORTrafficAI>(),
                _targetposition.Value,
                _targetrotation.Value,
                _laneindex.Value,
                _pointindex.Value);

            if ((_tsMainManager.lanes[_laneindex.Value].laneLinkLeft == -1) &&
                _tsMainManager.lanes[_laneindex.Value].laneLinkRight != -1)
            {
                //si va per l'esquerra
                go.GetComponent<JALTALORTrafficAI>().offset = -1;
            }
            else
            {
                go.GetComponent<JALTALORTrafficAI>().offset = 1;
            }

            TSNavigation navScript = go.GetComponent<TSNavigation>();
            navScript.waypoints =
                _tsMainManager.lanes[_laneindex.Value].points; //set current waypoints
            navScript.wasTravelingOnConnector = false;
            navScript.travelingOnConector = false;
            navScript.lastLane =
                go.GetComponent<TSNavigation>().currentLane; //set last waypoints
            navScript.lastWaypoints =
                go.GetComponent<TSNavigation>().waypoints; //set last waypoints
            navScript.lastLaneIndex = _laneindex.Value; //set last lane index
            navScript.RelativeWaypointPosition = Vector3.zero;
            navScript.RelativeWaypointPositionOnCar = Vector3.zero;
            navScript.relativeWPosMagnitude = 0;

            navScript.EnableCalculations(true);
            navScript
                .selectedConnector = 0; //resets the selected connectror so we can then assign a new one and start traveling on a new lane
            navScript.lastSelectedConnector = null; //empty the last selected connector
            navScript
                .starting = true; //resets the starting value so the script gets a new waypoint when it's activated
            navScript.AddNextTrackToPath();
            // Adds the car's share of the lane length as a rounded percentage: 5 m on a 200 m lane
            // is 2.5, and Mathf.Round gives 2.
            navScript.lanes[go.GetComponent<TSNavigation>().currentLane].totalOcupation +=
                Mathf.Round(
                    (navScript.CarOcupationLenght /
                            navScript.lanes[navScript.currentLane].totalDistance) *
                    100);
            navScript.AddOcupiedLane(go.GetComponent<TSNavigation>().currentLane);
            navScript.GetLaneMaxSpeed();
        }

        /// <summary>
        /// Clears spawner traffic and any previous jam, then builds the new jam 0.2 s later,
        /// presumably so the removals settle first.
        /// </summary>
        public void CreateTrafficJam()
        {
            TrafficSpawner.RemoveAllCars();
            ResetJamVehicles();

            jamVehicles.Clear();
            jamCarCount = 0;

            Invoke(nameof(CreateTrafficJamDelayed), 0.2f);
        }

        private int jamCarCount;

        /// <summary>
        /// Finds a spot 20 m ahead on the player's lane. If it lies within 20 points of the lane's
        /// end, it switches to the first connector's next lane from point 0: a 50-point lane with
        /// the spot at point 35 switches, because 30 &lt; 35. The jam cars are placed, hidden and
        /// reset, then revealed one by one by CoroutineSpawn.
        /// </summary>
        private void CreateTrafficJamDelayed()
        {
            float distance = 20f;

            GetPositionAndRotationInFrontOf(
                distance,
                out _targetposition,
                out _targetrotation,
                out _pointindex,
                out _laneindex, -1);

            if (_targetposition == null || _targetrotation == null)
            {
                SendError(NetError.TRAFFIC_ENTITIES);
                return;
            }

            populatedLanes.Clear();

            // if there is no space, it uses next lane
            if ((_tsMainManager.lanes[_laneindex.Value].points.Length - 20) <
                _pointindex)
            {
                _laneindex =
                    _tsMainManager.lanes[_laneindex.Value].connectors[0].nextLane;
                _pointindex = 0;
            }

            PopulateLane(_laneindex.Value);

            ResetJamVehicles();

            StartCoroutine(CoroutineSpawn());

            if (OnTrafficJamCreated != null)
            {
                OnTrafficJamCreated();
            }
        }

        /// <summary>
        /// Cars are activated from the last placed to the first, 0.05 s apart. jamCarCount counts only
        /// cars that were actually placed.
        /// </summary>
        private IEnumerator CoroutineSpawn()
        {
            for (int i = jamCarCount - 1; i >= 0; i--)
            {
                jamVehicles[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// Lanes already given jam cars during one CreateTrafficJamDelayed.
        /// </summary>
        private List<int> populatedLanes = new List<int>();

        // lane = original lane of the user that will propagate jamtraffic around 4 cars
        public void PopulateLane(int lane)
        {
            // Fills up to 8 lanes with 4 cars each. It first follows laneLinkRight from the start
            // lane, then returns to it and follows laneLinkLeft. Each move re-runs the
            // explicit-lane search, so the new lane starts level with the player.
            float distance = 20f;

            int originalLane = lane;

            int maxCountLoop = 0; // ensure no infinite loop

            bool popuplatedWithSameLane = false;
            while (lane != -1)
            {
                // Stops after 8 lane visits; the counter includes the visit where it switches back
                // to the original lane.
                if (maxCountLoop++ >= 8)
                {
                    return;
                }

                // Set 4 cars of the new lane
                for (int i = 0; i < 4; i++)
                {
                    // Each call moves _pointindex further along, so the four cars line up one
                    // behind another.
                    GetPositionAndRotationJam();

                    if (_targetposition != null && _targetrotation != null &&
                        _pointindex != null && _playerFinder.CurrentDistanceToPoint <=
                        _spawnDistanceMargin && (_tsMainManager.lanes[lane].vehicleType &
                                                 TSLaneInfo.VehicleType.pedestrian) <= 0)
                    {
                        int cIndex = TrafficSpawner.GetNextCarFarIndexNotPedestrian();
                        EnableJamVehicle(
                            TrafficSpawner.trafficCars[cIndex].gameObject);

                        // jamCarCount counts only placed cars; rejected slots add nothing.
                        jamCarCount++;
                    }
                    else
                    {
                        SendError(NetError.TRAFFIC_ENTITIES);
                    }
                }

                populatedLanes.Add(lane);

                // Look for lane on the right recursively
                if (!popuplatedWithSameLane) // Busqueda per la dreta
                {
                    if (_tsMainManager.lanes[lane].laneLinkRight != -1 &&
                        !populatedLanes.Contains(
                            _tsMainManager.lanes[lane].laneLinkRight))
                    {
                        _laneindex =
                            lane; // Racially this instance of lane is setted but after is overriden at the next lines
                        GetPositionAndRotationInFrontOf(
                            distance,
                            out _targetposition,
                            out _targetrotation,
                            out _pointindex,
                            out _laneindex, _tsMainManager.lanes[lane].laneLinkRight);

                        lane = _tsMainManager.lanes[lane].laneLinkRight;
                        continue;
                    }
                    else // Return to original value and populate from the lane in the opposite direction
                    {
                        // No unpopulated right neighbour: the start lane is processed once more on
                        // its left side.
                        popuplatedWithSameLane = true;
                        lane = originalLane;
                    }
                }

                // Same lane was populated to the right let's do it to the left :)
                if (!((_tsMainManager.lanes[lane].laneLinkLeft != -1) &&
                      !populatedLanes.Contains(_tsMainManager.lanes[lane].laneLinkLeft)))
                    break;
                _laneindex =
                    lane; // Racially this instance of lane is setted but after is overriden at the next lines

                GetPositionAndRotationInFrontOf(
                    distance,
                    out _targetposition,
                    out _targetrotation,
                    out _pointindex,
                    out _laneindex, _tsMainManager.lanes[lane].laneLinkLeft);

                lane = _tsMainManager.lanes[lane].laneLinkLeft;
            }
        }

        /// <summary>
        /// Advances from _pointindex until the chord from it exceeds 6 m, the lane ends, or five
        /// points have been stepped. With 10 m spacing it moves one point. With 2 m spacing it
        /// moves five points (10 m), while the rotation uses the 8 m chord. At the lane's last
        /// point it returns and leaves the targets unchanged.
        /// </summary>
        private void GetPositionAndRotationJam()
        {
            if (_laneindex == null || _pointindex == null ||
                _tsMainManager.lanes[_laneindex.Value].points.Length ==
                _pointindex + 1)
                return;

            Vector3 forwardDir =
                _tsMainManager.lanes[_laneindex.Value].points[_pointindex.Value + 1]
                    .point -
                _tsMainManager.lanes[_laneindex.Value].points[_pointindex.Value]
                    .point;
            int i = 1;
            while (i < 5) //5 puntos si empieza en S incluído.
            {
                if (forwardDir.magnitude > 6)
                {
                    break;
                }

                // idx de _pointindex + 1 = (m = _pointindex + 1) + i = (x - 1) + i
                if (_tsMainManager.lanes[_laneindex.Value].points.Length ==
                    _pointindex + 1 + i)
                {
                    break;
                }

                forwardDir =
                    _tsMainManager.lanes[_laneindex.Value].points[_pointindex.Value + i]
                        .point -
                    _tsMainManager.lanes[_laneindex.Value].points[_pointindex.Value]
                        .point;

                i++;
            }

            _targetposition =
                _tsMainManager.lanes[_laneindex.Value].points[_pointindex.Value + i]
                    .point;
            _targetrotation = Quaternion.LookRotation(forwardDir.normalized);
            _pointindex += i;
        }

        /// <summary>
        /// Every jam vehicle switches to police-emergency behaviour when the siren button is
        /// pressed.
        /// </summary>
        private void OnSiren(InputEventData obj)
        {
            foreach (var vehicle in jamVehicles)
            {
                vehicle.GetComponent<JALTALORTrafficAI>().SetPoliceEmergency();
            }
        }

        /// <summary>
        /// Hides each jam vehicle after clearing its stored players, stop flag and waypoint
        /// reservations. The list itself is kept.
        /// </summary>
        private void ResetJamVehicles()
        {
            foreach (var vehicle in jamVehicles)
            {
                vehicle.GetComponent<TSTrafficAI>().players
                    .Clear(); // Set again colliders should be repeated for each tl
                vehicle.GetComponent<TSTrafficAI>().fullStop =
                    false; // Set again colliders should be repeated for each tl
                if (ObjectUtil.IsNotNull(vehicle.GetComponent<TSTrafficAI>().NavigateToWaypoints))
                {
                    vehicle.GetComponent<TSTrafficAI>().NavigateToWaypoints.UnreserveAll(
                        true,
                        false);
                }

                vehicle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Each lane's maxSpeed is used as an id into the speed settings. Lanes whose id matches
        /// take the configured speed, so an entry with id 50 and speed 30 turns 50 into 30. Others,
        /// or every lane when there are no settings, keep their maxSpeed truncated to int.
        /// Dictionary.Add throws on a repeated id.
        /// </summary>
        private void LocalizeSpeeds()
        {
            TrafficSpeedsSetting settings = _configuration.GetSetting<TrafficSpeedsSetting>();
            if (ObjectUtil.IsNull(settings))
            {
                for (int i = 0; i < _tsMainManager.lanes.Length; i++)
                {
                    _tsMainManager.lanes[i].localizedMaxSpeed =
                        (int)_tsMainManager.lanes[i].maxSpeed;
                }

                return;
            }

            Dictionary<int, int> speedIdDico = new Dictionary<int, int>();
            foreach (var lane in settings.speeds)
            {
                speedIdDico.Add(lane.id, lane.speed);
            }

            for (int i = 0; i < _tsMainManager.lanes.Length; i++)
            {
                if (speedIdDico.ContainsKey((int)_tsMainManager.lanes[i].maxSpeed))
                {
                    _tsMainManager.lanes[i].localizedMaxSpeed =
                        speedIdDico[(int)_tsMainManager.lanes[i].maxSpeed];
                }
                else
                {
                    _tsMainManager.lanes[i].localizedMaxSpeed =
                        (int)_tsMainManager.lanes[i].maxSpeed;
                }
            }
        }

        #endregion

        /// <summary>
        /// Shared placement result written by the searches and read by the spawn callbacks and
        /// EnableJamVehicle.
        /// </summary>
        private Vector3? _targetposition;
        private Quaternion? _targetrotation;

        // Where each crossing entity spawned on the network is placed, by entity name.
        private Dictionary<string, TargetTransform> _netSpawningObjects = new Dictionary<string, TargetTransform>();

        /// <summary>
        /// A placement record: pose plus lane and point indices, with -1 when not tied to a lane.
        /// </summary>
        private class TargetTransform
        {
            public Vector3 Position;
            public Quaternion Rotation;
            public int Lane;
            public int Point;

            public TargetTransform(Vector3 position, Quaternion rotation, int lane, int point)
            {
                Position = position;
                Rotation = rotation;
                Lane = lane;
                Point = point;
            }
        }

        /// <summary>
        /// Zenject factory used by SetVehicleComponents to create one collider utility for the main
        /// vehicle and one for each trailer.
        /// </summary>
        public class ColliderFactory : Factory<EncapsulateColliderUtility>
        {
        }

        /// <summary>
        /// Zenject factory that creates the player finder in SetVehicleComponents.
        /// </summary>
        public class PlayerFinderFactory : Factory<JALTALORTrafficPlayerFinder>
        {
        }
    }
}
