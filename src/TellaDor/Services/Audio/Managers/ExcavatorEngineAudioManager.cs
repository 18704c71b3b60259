/*
 * Plays excavator engine start, stop and cranking sounds and feeds an rpm parameter every frame.
 * The engine and ignition references come from the vehicle-ready callback and are read by
 * UpdateManager. Two flags turn the continuous engine and key states into one-shot transitions:
 * _wasStopped for Motor_On and Motor_Off, and isIgniting for the cranking event.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorEngineAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService _vehicleService = default;
        VehicleDynamics.IIgnitionController _ignitionKey;
        VehicleDynamics.IEngine _engine;
        PlayingAudioId _currentEvent;
        /// <summary>
        /// Starts true so an engine already running on the first update still plays Motor_On.
        /// </summary>
        bool _wasStopped = true;
        bool isIgniting = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _currentEvent, true);
        }

        protected override void UpdateManager()
        {
            // Rpm scaled from 0–MaxRpm onto 0–1; for example 1500 out of 3000 gives 0.5.
            var rpm = MathUtils.Scale(_engine.Rpm(), 0, _engine.MaxRpm, 0, 1);
            SetValue(AudioConstants.Parameters.Rpm, rpm);

            if (_engine.IsWorking())
            {
                if (_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_On, _vehicleService.MainVehicle.Model3D);
                }
                _wasStopped = false;
            }
            else
            {
                if (!_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_Off, _vehicleService.MainVehicle.Model3D);
                }
                _wasStopped = true;

            }

            // The cranking sound plays while the key is held at Ignite and the engine has not
            // started. Once the engine starts or the key leaves Ignite, the event is stopped and
            // the flag is reset.
            if (_ignitionKey.KeyStatus == VehicleDynamics.IgnitionState.Ignite && !_engine.IsWorking())
            {
                if (!isIgniting)
                {
                    _currentEvent = PlayEvent(AudioConstants.Event.Motor_In, _vehicleService.MainVehicle.Model3D);
                    isIgniting = true;
                }
            }
            else
            {
                StopEvent(_currentEvent, true);
                isIgniting = false;
            }
        }

        private void OnVehicleReady()
        {
            _ignitionKey = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();
        }
    }
}
