/*
 * Plays the blade arm and shovel hydraulic sounds for machinery, based on the blade controller's
 * lift and tilt inputs. The blade controller and engine are fetched when the vehicle is ready.
 * Each frame UpdateManager uses the sign of each input to pick a pull or push event. A flag per
 * control keeps the event from restarting every frame. When the engine stops, any active sounds
 * are cut and a single stop sound plays.
 */
using TellaDor.Utils.CommonUtils;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class MachineryBladeAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService _vehicleService;

        private IMachineryBlade _bladeController;
        private IEngine _engine;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;

        protected override void InitManager() {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager() {
            var vehicleModel = _vehicleService.MainVehicle.Model3D;

            if (_engine.IsWorking()) {
                //Arm Control
                if (_bladeController.LiftInput != 0f) {
                    // The flag makes the event start only on the frame the input becomes nonzero.
                    // For example, a LiftInput of 0.3 starts Arm_Pull_On and -0.3 starts
                    // Arm_Push_On. Flipping the sign without passing through 0 keeps the first
                    // event.
                    if (!_armIsPlaying) {
                        StopEvent(_currentArmEvent);
                        _currentArmEvent = PlayEvent(_bladeController.LiftInput > 0f ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On,
                            vehicleModel);
                        _armIsPlaying = true;
                    }
                }
                else {
                    // An input of exactly 0 ends the arm sound. No stop event plays while the
                    // engine is still running.
                    StopEvent(ref _currentArmEvent);
                    _armIsPlaying = false;
                }

                //Shovel Control
                if (_bladeController.TiltInput != 0f) {
                    if (!_shovelIsPlaying) {
                        StopEvent(_currentShovelEvent);
                        _currentShovelEvent = PlayEvent(
                            _bladeController.TiltInput > 0f ? AudioConstants.Event.Sholve_On_Pull : AudioConstants.Event.Sholve_On_Push,
                            vehicleModel);
                        _shovelIsPlaying = true;
                    }
                }
                else {
                    StopEvent(_currentShovelEvent);
                    _shovelIsPlaying = false;
                }
            }
            else {
                //Stop
                if (_armIsPlaying || _shovelIsPlaying) {
                    // This runs only if something was playing, so SholveArm_Stop plays once per
                    // engine shutdown and not every frame. Clearing both flags arms the sounds to
                    // start again later.
                    StopEvent(ref _currentArmEvent);
                    StopEvent(ref _currentShovelEvent);
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, vehicleModel);
                    _armIsPlaying = false;
                    _shovelIsPlaying = false;
                }
            }
        }

        /// <summary>
        /// UpdateManager uses both of these components, so it depends on this callback having run
        /// first.
        /// </summary>
        private void OnVehicleReady() {
            _bladeController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IMachineryBlade>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }
    }
}
