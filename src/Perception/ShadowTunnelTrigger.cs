/*
 * Calls the shadow manager when a registered camera collider enters this trigger, and calls
 * OutOfTunnel on the next completed vehicle spawn. All triggers share one static dictionary of
 * camera colliders. The first InitializeInScene outside training-manager mode builds it, and the
 * first OnDestroy that sees it clears it for all triggers. After the overloaded InitializeInScene,
 * any collider counts as long as the dictionary has an entry.
 */
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace Perception
{
    public class ShadowTunnelTrigger : MonoBehaviour, IInitializeInScene
    {
        [Inject] private IVehicleService _vehicleService;
        [Inject] private IShadowManager shadowManager;
        [Inject] private IAWSCameraService _cameraService;
        [Inject] private IOrchestrator _orchestrator;
        [Inject] private ISimulatorModes mode;

        /// <summary>
        /// Static, so it is shared by every trigger instance and outlives any single one.
        /// </summary>
        private static Dictionary<Collider, BasePerceptionController> _dict;

        private IAWSPIPOCameraService _pipoCameraService;
        private Collider _col;

        private bool isPIVehicle;

        /// <summary>
        /// Zenject calls this after the fields above are injected, so both services are available
        /// here.
        /// </summary>
        [Inject]
        private void OnInjections()
        {
            _vehicleService.OnCompletedSpawn += _vehicleService_OnCompletedSpawn;
            SubscribeToFlow( _orchestrator );
        }

        /// <summary>
        /// Does nothing unless a collider was recorded on entry. With no dictionary it leaves the
        /// tunnel unconditionally. Otherwise it leaves only if the recorded collider is a key, or
        /// this is the PI vehicle. In every case the recorded collider is reset.
        /// </summary>
        private void _vehicleService_OnCompletedSpawn()
        {
            if (ObjectUtil.IsNull(_col))
            {
                return;
            }
            if (_dict == null)
            {
                shadowManager.OutOfTunnel();
                _col = null;
                return;
            }
            foreach (var kv in _dict)
            {
                if (kv.Key == _col || isPIVehicle)
                {
                    shadowManager.OutOfTunnel();
                    _col = null;
                    break;
                }
            }

            _col = null;
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        /// <summary>
        /// Only the first call that finds the dictionary empty fills it, with the main camera's
        /// collider mapped to its perception controller.
        /// </summary>
        public void InitializeInScene()
        {
            if (_dict == null && !mode.IsTrainingManagerMode())
            {
                _dict = new Dictionary<Collider, BasePerceptionController>();
                var col = _cameraService.MainCamera.GetComponent<LogicCamera>().CameraCollider;
                // The perception controller must be a CameraPerceptionController, or this cast
                // throws.
                BasePerceptionController perception = (CameraPerceptionController) _cameraService.MainLogicCamera.PerceptionController;

                _dict.Add(col, perception);
            }
        }

        /// <summary>
        /// Runs the shared setup, then listens to the given vehicle service's spawn event and sets
        /// isPIVehicle, so any entering collider matches.
        /// </summary>
        public void InitializeInScene(IAWSPIPOCameraService cameraService, IVehicleService vehicleService,
            IEnvironmentService environmentService)
        {
            InitializeInScene();
            _vehicleService = vehicleService;
            _vehicleService.OnCompletedSpawn += _vehicleService_OnCompletedSpawn;
            isPIVehicle = true;
        }

        /// <summary>
        /// Unsubscribing happens only while the shared dictionary still exists, and then the
        /// dictionary is cleared for every trigger.
        /// </summary>
        public void OnDestroy()
        {
            if (_dict != null)
            {
                if (ObjectUtil.IsNotNull(_vehicleService))
                {
                    _vehicleService.OnCompletedSpawn -= _vehicleService_OnCompletedSpawn;
                }

                _dict.Clear();
                _dict = null;
            }
        }

        /// <summary>
        /// Stops at the first match, so ToggleTunnelDistance runs at most once per entry. The
        /// collider is remembered for the spawn handler.
        /// </summary>
        private void OnTriggerEnter(Collider c)
        {
            if (_dict == null)
            {
                return;
            }
            foreach (var kv in _dict)
            {
                if (kv.Key == c || isPIVehicle)
                {
                    shadowManager.ToggleTunnelDistance();
                    _col = c;
                    break;
                }
            }
        }
    }
}
