/*
 * Plays track rolling sounds for an excavator and sets a velocity parameter every frame. The
 * vehicle-ready callback caches the engine and wheels and looks up the left and right wheel
 * indices of axle 0. UpdateManager uses those indices to decide whether the tracks are moving.
 * _isRolling turns that per-frame decision into one Chains_On when rolling starts and one
 * Chains_Off when it stops.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorRollingAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService _vehicleService = default;
        PlayingAudioId _rollingEvent;
        bool _isRolling;
        private IEngine _engine;
        private IWheels _wheels;
        int frontAxleLeftWheelIndex = 0;
        int frontAxleRightWheelIndex = 0;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            _rollingEvent = null;
        }

        protected override void UpdateManager()
        {
            // Absolute speed scaled from 0–150 km/h onto 0–1, so 75 km/h forward or backward gives
            // 0.5.
            var velocity = MathUtils.Scale(Mathf.Abs(_vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0, 150, 0, 1);
            SetValue(AudioConstants.Parameters.Velocity, velocity);

            // Rolling needs both moving tracks and a working engine; losing either stops the
            // rolling event and plays Chains_Off once.
            if (TracksAreMoving() && _engine.IsWorking())
            {
                if (_isRolling)
                {
                    return;
                }
                else
                {
                    _rollingEvent = PlayEvent(AudioConstants.Event.Chains_On, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = true;
                }
            }
            else
            {
                if (_isRolling)
                {
                    StopEvent(ref _rollingEvent, true);
                    PlayEvent(AudioConstants.Event.Chains_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                    _isRolling = false;
                }
            }
        }

        private bool TracksAreMoving()
        {
            var leftWheelAngularVelocity = _wheels.WheelStates()[frontAxleLeftWheelIndex].angularVelocity;
            var rightWheelAngularVelocity = _wheels.WheelStates()[frontAxleRightWheelIndex].angularVelocity;
            // Either wheel spinning above 0.1 in magnitude is enough. Example: left 0.05 and right
            // -0.2 gives true.
            return Mathf.Abs(leftWheelAngularVelocity) > 0.1f || Mathf.Abs(rightWheelAngularVelocity) > 0.1f;
        }

        private void OnVehicleReady()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();
            _wheels = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IWheels>();
            frontAxleLeftWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Default);
            frontAxleRightWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Right);
        }
    }
}
