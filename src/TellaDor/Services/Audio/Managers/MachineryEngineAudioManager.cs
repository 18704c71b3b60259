/*
 * Plays start, run and stop sounds for a machinery engine and feeds its normalized RPM to the
 * audio system. The engine and ignition components are fetched when the vehicle is ready. Each
 * frame, UpdateManager detects changes in the engine's running state to play Motor_On and
 * Motor_Off once each. Separately, it holds a Motor_In cranking sound while the key is in Ignite
 * and the engine is not yet running.
 */
using TellaDor.Utils.CommonUtils;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    internal class MachineryEngineAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService _vehicleService;

        IEngine _engine;
        IIgnitionController _ignition;

        private PlayingAudioId _currentEvent;

        /// <summary>
        /// This starts as true so that an engine already running on the first update still plays
        /// Motor_On once.
        /// </summary>
        private bool _wasStopped = true;

        private bool isIgniting = false;

        protected override void InitManager() {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }
        
        protected override void FinalizeManager() {
            StopEvent(ref _currentEvent);
        }

        protected override void UpdateManager() {
            // RPM is rescaled from the 0–3000 range, so 1500 RPM is at the midpoint.
            var rpmNormalized = MathUtils.Scale(_engine.Rpm(), 0f, 3000f, 0f, 1f);
            SetValue(AudioConstants.Parameters.Rpm, rpmNormalized);

            if (_engine.IsWorking()) {
                if (_wasStopped) {
                    PlayEvent(AudioConstants.Event.Motor_On, _vehicleService.MainVehicle.Model3D);
                }

                _wasStopped = false;
            }
            else {
                if (!_wasStopped) {
                    PlayEvent(AudioConstants.Event.Motor_Off, _vehicleService.MainVehicle.Model3D);
                }

                _wasStopped = true;
            }

            //Ignition
            if (_ignition.KeyStatus == IgnitionState.Ignite && !_engine.IsWorking()) {
                // Motor_In starts once per cranking attempt. It is stopped as soon as the engine
                // runs or the key leaves Ignite, and isIgniting is then reset so that a later
                // attempt plays it again.
                if (!isIgniting) {
                    _currentEvent =  PlayEvent(AudioConstants.Event.Motor_In,  _vehicleService.MainVehicle.Model3D);
                    
                    isIgniting = true;
                }
            }
            else {
                StopEvent(ref _currentEvent);
                
                isIgniting = false;
            }
        }
        
        private void OnVehicleReady() {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _ignition = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }
    }
}
