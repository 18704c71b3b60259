/*
 * Plays digging and dumping sounds for the excavator's sand containers. The sounds are driven both
 * by cargo-ratio events and by polling each container's digger state. OnVehicleReady collects
 * every SandContainer in the vehicle and subscribes to its ratio changes. Each change plays a drop
 * or scoop sound once per burst and records the time. UpdateManager ends a burst after a quiet gap
 * and tracks pushing separately, again ending it after the same gap.
 */
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class MachinerySandAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService _vehicleService;

        /// <summary>
        /// This is the quiet gap in seconds, compared with Time.timeSinceLevelLoad, after which a
        /// burst of sand activity counts as over.
        /// </summary>
        private float _inactivityOffset = 0.2f;

        private ExcavatorControl _controller;
        private IIgnitionController _ignitionController;
        private SandContainer[] _sandContainers;

        private float _lastVariationTime;
        private float _lastPushingTime;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;

        private bool _earthShovelPlaying = false;
        private GameObject _model3D;

        private bool _sandPushing = false;

        protected override void InitManager() {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        /// <summary>
        /// This expects OnVehicleReady to have filled _sandContainers, because it loops over that
        /// array to unsubscribe.
        /// </summary>
        protected override void FinalizeManager() {
            foreach (var sandContainer in _sandContainers) {
                sandContainer.OnRatioVariation -= OnRatioVariation;
            }
        }

        protected override void UpdateManager() {
            // For example, if the last ratio change was at 10.0 s, an update at 10.25 s ends the
            // earth burst. That update then returns, so the push check waits for the next frame.
            if (Time.timeSinceLevelLoad - _lastVariationTime >= _inactivityOffset && _earthShovelPlaying) {
                PlayEvent(AudioConstants.Event.Drop_Earth_Off, _model3D);
                PlayEvent(AudioConstants.Event.Sholve_InOut_Off, _model3D);
                _earthShovelPlaying = false;

                return;
            }

            //Sand Movement
            if (_sandContainers.Any(item =>
                item._manipulatorDigg.hasPushedMeshes && item._manipulatorDigg._containerState == TContainerState.PUSH)) {
                // Pushing counts only when a container's digger has pushed meshes and is in the
                // PUSH state. Sholve_In_On plays on the first such frame, and the timestamp is
                // refreshed on every pushing frame.
                if (!_sandPushing) {
                    PlayEvent(AudioConstants.Event.Sholve_In_On, _model3D);
                    _sandPushing = true;
                }

                _lastPushingTime = Time.timeSinceLevelLoad;
            }
            else if (Time.timeSinceLevelLoad - _lastPushingTime >= _inactivityOffset) {
                if (_sandPushing) {
                    PlayEvent(AudioConstants.Event.Sholve_InOut_Off, _model3D);
                    _sandPushing = false;
                }
            }
        }

        private void OnVehicleReady() {
            _sandContainers = _vehicleService.MainVehicle.GetComponentsInVehicle<SandContainer>();

            foreach (var sandContainer in _sandContainers) {
                sandContainer.OnRatioVariation += OnRatioVariation;
            }

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        /// <summary>
        /// A drop in cargo plays Drop_Earth_On. A rise, or an equal value, plays Sholve_In_On. The
        /// time is refreshed on every change, so a steady stream of changes keeps the burst open.
        /// </summary>
        private void OnRatioVariation(float previouscargo, float newcargo, CargoType cargotype) {
            if (!_earthShovelPlaying) {
                PlayEvent(previouscargo > newcargo ? AudioConstants.Event.Drop_Earth_On : AudioConstants.Event.Sholve_In_On,
                    _vehicleService.MainVehicle.Model3D);
                _earthShovelPlaying = true;
            }

            _lastVariationTime = Time.timeSinceLevelLoad;
        }
    }
}
