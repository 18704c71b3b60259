/*
 * Plays excavator arm and shovel motion sounds from the excavator controller's inputs. The
 * vehicle-ready callback caches the controller, the ignition controller and the vehicle model, and
 * UpdateManager reads them every frame. While ignition is not off and not blocked, arm motion
 * (boom or stick input) and shovel motion (bucket or swing input) each have their own event and
 * flag. Each event starts once when its input begins and stops when it ends. Turning ignition off
 * or blocking it while either sound is playing stops both and plays one shared stop event.
 */
using UnityEngine;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorShovelAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService _vehicleService = default;
        private ExcavatorControl _controller;
        private VehicleDynamics.IIgnitionController _ignitionController;
        private SandContainer _sandContainer;
        private float _lastVariationTime;
        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying = false;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying = false;
        private bool _earthShovelPlaying = false;
        private GameObject _model3D;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<ExcavatorControl>();
            _ignitionController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
            // Without an excavator controller the callback returns before caching the model.
            if (ObjectUtil.IsNull(_controller))
            {
                return;
            }
            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {

            if (_ignitionController.Status != VehicleDynamics.IgnitionState.Off && !_ignitionController.IsBlocked)
            {
                if (_controller.boomInput != 0 || _controller.stickInput != 0)
                {
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent, true);
                        // Direction comes from boomInput alone. Stick-only motion has boomInput 0,
                        // which is not above 0, so it plays Arm_Push_On.
                        _currentArmEvent = PlayEvent(_controller.boomInput > 0f ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On, _model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent, true);
                    _armIsPlaying = false;
                }

                if ((_controller.bucketInput != 0 || _controller.swingInput != 0))
                {
                    if (!_shovelIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentShovelEvent))
                        {
                            StopEvent(_currentShovelEvent, true);
                        }
                        // Here only bucketInput picks the direction, so swing-only input plays
                        // Sholve_On_Push.
                        _currentShovelEvent = PlayEvent(_controller.bucketInput > 0f ? AudioConstants.Event.Sholve_On_Pull : AudioConstants.Event.Sholve_On_Push, _model3D);
                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentShovelEvent))
                    {
                        StopEvent(_currentShovelEvent, true);
                    }
                    _shovelIsPlaying = false;
                }
            }
            else if (_armIsPlaying || _shovelIsPlaying)
            {
                // This branch runs once per shutdown, because it clears both flags that let it in.
                StopEvent(ref _currentArmEvent, true);
                StopEvent(ref _currentShovelEvent, true);
                PlayEvent(AudioConstants.Event.SholveArm_Stop, _model3D);
                _armIsPlaying = false;
                _shovelIsPlaying = false;
            }
        }
    }
}
