/*
 * Plays a rolling sound on earth while the machinery vehicle moves, and sets a normalized velocity
 * parameter every frame. Speed is read from the main vehicle's rigidbody. A flag records whether
 * the rolling loop is active, so start and stop events fire only on transitions across a small
 * speed threshold. Base initialization waits until the vehicle is ready.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class MachineryRollingAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService _vehicleService;

        private PlayingAudioId _rollingEvent;
        private bool _isRolling;

        protected override void InitManager() {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager() {
            var speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();

            var speedNormalized = MathUtils.Scale(Mathf.Abs(speed), 0f, 150f, 0f, 1f);
            SetValue(AudioConstants.Parameters.Velocity, speedNormalized);

            // Any speed above 0.5 km/h in either direction counts as rolling. Velocity is rescaled
            // from 0–150 km/h, so 75 km/h gives the midpoint.
            if (Mathf.Abs(speed) > 0.5f) {
                if (!_isRolling) {
                    // The surface switch is set on the model before the event is posted on it.
                    SetSwitch(AudioConstants.Switch.Rolling_Earth, _vehicleService.MainVehicle.Model3D.gameObject);
                    _rollingEvent = PlayEvent(AudioConstants.Event.Rolling_On,
                        _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = true;
                }
            }
            else {
                if (_isRolling) {
                    StopEvent(ref _rollingEvent);
                    PlayEvent(AudioConstants.Event.Rolling_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = false;
                }
            }
        }

        /// <summary>
        /// base.InitManager runs here, from the vehicle-ready callback, and not from InitManager.
        /// </summary>
        private void OnVehicleReady() {
            base.InitManager();
        }
    }
}
