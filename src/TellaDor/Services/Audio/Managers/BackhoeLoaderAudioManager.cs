/*
 * Plays hydraulic on and off sounds for a backhoe loader's stabilizers and excavator sideshift on
 * the vehicle model, with one shared pair of events for both. Controllers are fetched when the
 * vehicle is ready. While ignition is on and not blocked, each movement posts the On event as it
 * starts, and Off plays only when the last moving one stops.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class BackhoeLoaderAudioManager : BaseAudioManager {
        
        [Inject] private IVehicleService _vehicleService;
        
        private IStabilizers _stabilizersController;
        private IIgnitionController _ignitionController;

        private PlayingAudioId _currentArmEvent;
        
        private bool _stabilizersPlaying;

        private PlayingAudioId _currentShovelEvent;
        private ExcavatorControl _excavatorController;
        private bool _sideshiftPlaying;
        
        
        protected override void InitManager() {
            // Controllers are set on vehicle ready; UpdateManager skips frames until then.
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }

        private void OnServiceReady() {
            _stabilizersController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IStabilizers>();
            _excavatorController = _vehicleService.MainVehicle.GetComponentInVehicle<ExcavatorControl>();

            _ignitionController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }

        protected override void UpdateManager() {
            if (_ignitionController == null) {
                return;
            }
            var source = _vehicleService.MainVehicle.Model3D;
            var ignitionStatus = _ignitionController.Status;
            if (ignitionStatus != IgnitionState.Off && !_ignitionController.IsBlocked) {
                if (_stabilizersController.IsMoving()) {
                    if (!_stabilizersPlaying) {
                        // The returned ids are not kept here; the base class still tracks them, so
                        // Finish stops them.
                        PlayEvent(AudioConstants.Event.Stabilizer_On, source);
                        _stabilizersPlaying = true;
                    }
                } else {
                    // Off plays only if sideshift is not still moving, so with both running the
                    // sound continues until the second one stops.
                    if (!_sideshiftPlaying && _stabilizersPlaying) {
                        PlayEvent(AudioConstants.Event.Stabilizer_Off, source);
                    }
                    _stabilizersPlaying = false;
                }
                
                // Any nonzero sideshift input counts as movement; starting it posts On again even
                // if the stabilizers are already playing it.
                if (_excavatorController.sideshiftInput != 0) {
                    if (!_sideshiftPlaying) {
                        PlayEvent(AudioConstants.Event.Stabilizer_On, source);
                        _sideshiftPlaying = true;
                    }
                } else {
                    if (!_stabilizersPlaying && _sideshiftPlaying) {
                        PlayEvent(AudioConstants.Event.Stabilizer_Off, source);
                    }
                    _sideshiftPlaying = false;
                }
                
                 
            } else {
                // With ignition off or blocked, one Off event ends whatever was moving and both
                // flags reset.
                if (_stabilizersPlaying || _sideshiftPlaying) {
                    PlayEvent(AudioConstants.Event.Stabilizer_Off, source);
                    
                    _stabilizersPlaying = false;
                    _sideshiftPlaying = false;
                }
            }
        }
    }
}
