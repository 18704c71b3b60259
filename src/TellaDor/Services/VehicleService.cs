/*
 * Owns the scene's single user vehicle. InitializeInScene resolves the VEHICLE_TYPE parameter to a
 * Resources prefab and a database entry, instantiates the prefab through the container and
 * registers it with the network. It then starts listening for spawn requests from two signals and
 * from server messages, marks itself ready and runs the queued ready callbacks. Spawn requests
 * move the existing vehicle instead of creating a new one. FinalizeInScene removes the listeners
 * and destroys the vehicle, while OnExerciseEndInScene only clears the ready flag.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using TellaDor.Signals;
using VehicleDatabase;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Spawns the main vehicle, the prefab "Vehicles/&lt;VEHICLE_TYPE&gt;" named by the exercise
    /// parameter, when the exercise loads, and tells the subscribers that it is ready; its static
    /// info is the vehicle database's user vehicle under the same menu key.
    /// </summary>
    public class VehicleService : MonoService, IVehicleService
    {
        public const string VehicleTypeParam = "VEHICLE_TYPE";

        [Inject] private IContextService _context;
        [Inject] private DiContainer _container;
        [Inject] private SpawnRequestedSignalByTransform _spawnAtTransform;
        [Inject] private SpawnRequestedSignalByVectorQuaternion _spawnAtPosition;
        [Inject] private IVehicleDatabaseService _vehicleDatabase;
        [Inject] private TellaDor.ZMS.IEventHUB _eventHub;
        [Inject] private TellaDor.SimulatorModes.ISimulatorModes _simulatorModes;
        [Inject] private INetworkService _networkService;
        [Inject] private INetworkMessageService _networkMessageService;

        private VehicleInstance _vehicle;
        private UserVehicleHelper _staticInfo;
        /// <summary>
        /// Callbacks queued by SubscribeVehicleReady before the vehicle exists; InitializeInScene
        /// runs them once and then clears them.
        /// </summary>
        private Action _onVehicleReady;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        public event Action OnCompletedSpawn;

        public IVehicleInstance MainVehicle => _vehicle;

        public bool IsSpawning { get; private set; }

        public UserVehicleHelper StaticInfo => _staticInfo;

        /// <summary>
        /// Same helper as StaticInfo; no separate remote lookup is made.
        /// </summary>
        public UserVehicleHelper RemoteStaticInfo => _staticInfo;

        /// <summary>
        /// Always empty, so LastVehicle always yields the main vehicle.
        /// </summary>
        public IVehicleInstance[] Trailers { get; } = new IVehicleInstance[0];

        /// <summary>
        /// In the single-run loopback the student's vehicle is the main vehicle of this run.
        /// </summary>
        public IVehicleInstance RemoteMotorVehicle => IsServiceReady ? _vehicle : null;

        public event Action OnRemoteVehicle;

        public bool IsRemoteVehicle(Transform transform)
        {
            // False until the service is ready, because RemoteMotorVehicle is null then;
            // afterwards true for any transform under the vehicle's model.
            return ObjectUtil.IsNotNull(RemoteMotorVehicle) && transform.IsChildOf(RemoteMotorVehicle.Model3D.transform);
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            string type;
            // A missing parameter leaves type null, which the check below treats like an empty
            // name.
            _context.ModifiedExerciseParameteres.TryGetValue(VehicleTypeParam, out type);
            var prefab = string.IsNullOrEmpty(type) ? null : Resources.Load<GameObject>("Vehicles/" + type);
            // The database is consulted only when the prefab exists; for example, type "Truck"
            // loads Resources/Vehicles/Truck and then the user vehicle with menu key "Truck".
            _staticInfo = prefab == null ? null : _vehicleDatabase.GetByMenuKey(type);
            // If either lookup fails, the service reports FailedInSetup and stays not ready, so
            // the queued ready callbacks keep waiting.
            if (ObjectUtil.IsNull(prefab) || _staticInfo == null)
            {
                OnServiceFailed?.Invoke(this, (int)ErrorServiceCode.FailedInSetup, SEVERITY.ERROR, string.Format("No vehicle of {0} '{1}'", VehicleTypeParam, type));
                return;
            }
            // Instantiating through the container injects the vehicle's components.
            _vehicle = _container.InstantiatePrefabForComponent<VehicleInstance>(prefab);
            var brakingAreaForce = _vehicle.GetComponentInVehicle<BrakingAreaForce>();
            if (ObjectUtil.IsNotNull(brakingAreaForce))
            {
                brakingAreaForce.Init(_vehicle.PerceptionController, _vehicle.Dynamics);
            }
            Debug.Log(ServiceName + ": main vehicle " + type + " spawned");
            SpawnOnNetwork();
            _spawnAtTransform.Listen(SpawnAt);
            _spawnAtPosition.Listen(SpawnAt);
            _networkMessageService.RegisterServerMessageHandler(NetMessageType.PI_SPAWN_POSITION, SpawnAt);
            // Ready is set before the queued callbacks run, so a callback that subscribes again is
            // called at once instead of being added to a list that is cleared right after.
            IsServiceReady = true;
            _onVehicleReady?.Invoke();
            _onVehicleReady = null;
            OnServiceReady?.Invoke(this);
            OnRemoteVehicle?.Invoke();
            // Replay and instructor runs do not publish the service on the hub.
            if (!_simulatorModes.IsReplayMode() && !_simulatorModes.IsInstructorMode())
            {
                // Published as IVehicleService, so only subscribers to that exact type receive it,
                // and the hub replays it to later subscribers.
                _eventHub.Publish<IVehicleService>(this);
            }
        }

        /// <summary>
        /// The server's vehicle is spawned for its clients; a client's vehicle stands for the
        /// server's one, which it follows, when the server spawns it.
        /// </summary>
        private void SpawnOnNetwork()
        {
            if (NetworkServer.active)
            {
                NetworkServer.Spawn(_vehicle.gameObject);
                return;
            }
            // The spawn handler ignores position and asset id and returns the vehicle already in
            // the scene, so the client uses its own instance for the server's object; the unspawn
            // handler does nothing to it.
            ClientScene.RegisterSpawnHandler(_vehicle.GetComponent<NetworkIdentity>().assetId, (position, assetId) => _vehicle.gameObject, spawned => { });
        }

        public void SubscribeVehicleReady(Action callback)
        {
            // Once the service is ready the callback runs synchronously; before that it waits for
            // InitializeInScene.
            if (IsServiceReady)
            {
                callback();
                return;
            }
            _onVehicleReady += callback;
        }

        public IVehicleInstance LastVehicle => Trailers.Length > 0 ? Trailers[Trailers.Length - 1] : _vehicle;

        public void OnExerciseEndInScene()
        {
            // Only the flag is cleared; the vehicle and the listeners stay until FinalizeInScene.
            IsServiceReady = false;
        }

        private void SpawnAt(Transform spawnPoint)
        {
            SpawnAt(spawnPoint.position, spawnPoint.rotation);
        }

        private void SpawnAt(UnityEngine.Networking.NetworkMessage message)
        {
            var spawn = message.ReadMessage<TellaDor.Services.Network.Messages.PISpawnPositionNetMessage>();
            SpawnAt(spawn.position, spawn.rotation);
        }

        /// <summary>
        /// Places the main vehicle where a spawn is requested, as a new spawn; an instructor's
        /// station that joined a session asks the simulator to place its vehicle there.
        /// </summary>
        private void SpawnAt(Vector3 position, Quaternion rotation)
        {
            // On a connected instructor station the request goes to the server as a
            // PI_SPAWN_POSITION message and the local vehicle is not moved.
            if (_simulatorModes.IsInstructorMode() && _networkService.IsConnected())
            {
                _networkMessageService.ClientSendMessageToServer(NetMessageType.PI_SPAWN_POSITION, new TellaDor.Services.Network.Messages.PISpawnPositionNetMessage(position, rotation));
                return;
            }
            IsSpawning = true;
            _vehicle.transform.SetPositionAndRotation(position, rotation);
            Debug.Log(ServiceName + ": main vehicle spawned at " + position);
            IsSpawning = false;
            // Subscribers hear of a completed spawn only after the vehicle has its new pose.
            OnCompletedSpawn?.Invoke();
        }

        public void FinalizeInScene()
        {
            // The listeners are removed before the vehicle is destroyed, so no later request
            // reaches it.
            _spawnAtTransform.Unlisten(SpawnAt);
            _spawnAtPosition.Unlisten(SpawnAt);
            _networkMessageService.UnRegisterServerMessageHandler(NetMessageType.PI_SPAWN_POSITION);
            if (ObjectUtil.IsNotNull(_vehicle))
            {
                Destroy(_vehicle.gameObject);
            }
            // Cleared at once, since Destroy takes effect only at the end of the frame.
            _vehicle = null;
        }
    }
}
