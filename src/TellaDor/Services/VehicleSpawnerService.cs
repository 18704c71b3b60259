/*
 * Requests vehicle spawns by firing signals that carry either a spawn point transform or a
 * position and rotation; the spawn itself is done by whatever listens to those signals.
 * InitializeInScene subscribes an input button that cycles through spawn points, fires an initial
 * spawn at the current point, creates a RespawnManager that calls back into
 * SpawnToTheNearestPoint, and then reports readiness. FinalizeInScene releases the respawn manager
 * and OnExerciseEndInScene drops the button subscription, so both are needed for a full teardown.
 */
using TellaDor.Signals;
using UnityEngine;
using VehicleDynamics;
using TellaDor.HUD;

namespace TellaDor.Services
{
    public partial class VehicleSpawnerService : IVehicleSpawnerService
    {
        #region Fields
        private IInputService _inputService;
        private ISpawnPointService _spawnPointService;
        private SpawnRequestedSignalByTransform _spawnRequestedSignalByTransform;
        private SpawnRequestedSignalByVectorQuaternion _spawnRequestedSignalByVectorQuaternion;
        private IVehicleService _vehicleService;
        private IGUIService _guiService;

        private RespawnManager respawnManager;
        #endregion

        #region Service Info
        public string ServiceName
        {
            get
            {
                // Uses the runtime type name, so a subclass reports its own name.
                return GetType().ToString();
            }
        }
        public bool IsServiceReady { get; private set; }
        #endregion

        #region Events
        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;
        #endregion

        #region Constructor
        public VehicleSpawnerService(IInputService inputService,
                                         ISpawnPointService spawnPointService,
                                         SpawnRequestedSignalByTransform spawnRequestedSignalByTransform,
                                         SpawnRequestedSignalByVectorQuaternion spawnRequestedSignalByVectorQuaternion,
                                         IVehicleService vehicleService,
                                         IGUIService guiService)
        {
            _inputService = inputService;
            _spawnPointService = spawnPointService;
            _spawnRequestedSignalByTransform = spawnRequestedSignalByTransform;
            _spawnRequestedSignalByVectorQuaternion = spawnRequestedSignalByVectorQuaternion;
            _vehicleService = vehicleService;
            _guiService = guiService;
        }
        #endregion

        #region Methods

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // The same button id is passed when unsubscribing in OnExerciseEndInScene, and the two
            // must match.
            _inputService.SubscribeButtonPressed(NextSpawnPoint, 109);
            // The initial spawn uses whichever spawn point is current at this moment.
            _spawnRequestedSignalByTransform.Fire(_spawnPointService.CurrentSpawnPoint.transform);
            // RespawnManager receives this service so that restricted areas can trigger
            // SpawnToTheNearestPoint.
            respawnManager = new RespawnManager(this, _guiService);
            NotifyReady();
        }


        public void RequestSpawn()
        {
            _spawnRequestedSignalByTransform.Fire(_spawnPointService.CurrentSpawnPoint.transform);
        }

        /// <summary>
        /// index is passed straight to the spawn point service, which handles its range.
        /// </summary>
        public void RequestSpawnAt(int index)
        {
            _spawnRequestedSignalByTransform.Fire(_spawnPointService.GetSpawnPointByIndex(index).transform);
        }

        public void RequestSpawnAt(Vector3 position, Quaternion rotation)
        {
            _spawnRequestedSignalByVectorQuaternion.Fire(position, rotation);
        }

        public void SpawnToTheNearestPoint()
        {
            // The nearest point is measured from the main vehicle's current interior transform.
            Transform vehiclePos = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>().Transform;
            SpawnPointDescriptor spawn = _spawnPointService.NearestSpawnPoint(vehiclePos);
            _spawnRequestedSignalByTransform.Fire(spawn.transform);
        }

        public void FinalizeInScene()
        {
            // Requires InitializeInScene to have run, since respawnManager is created there.
            respawnManager.Release();
        }

        public void OnExerciseEndInScene()
        {
            _inputService.UnsubscribeButtonPressed(NextSpawnPoint, 109);
            IsServiceReady = false;
        }


        #endregion

        #region Utils/Helpers
       
        private void NextSpawnPoint(InputEventData obj)
        {
            // Each press advances the spawn point service's current point and spawns there.
            SpawnPointDescriptor spawn = _spawnPointService.NextSpawnPoint();
            _spawnRequestedSignalByTransform.Fire(spawn.transform);
        }

        private void NotifyReady()
        {
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);
        }
        #endregion

    }
}
