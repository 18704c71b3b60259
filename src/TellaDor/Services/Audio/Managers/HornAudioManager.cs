/*
 * Sounds the horn from input button 33, with its dependencies supplied by Zenject through
 * Construct. Pressing the button plays Horn_On and releasing it plays Horn_Off, both on the main
 * vehicle's model. The latest handle is kept in _horn so that FinalizeManager can stop it before
 * removing both button handlers.
 */
using CommonUtils;
using TellaDor.Utils.CommonUtils;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class HornAudioManager : BaseAudioManager {
        private IVehicleService _vehicleService;
        private IInputService _inputService;

        private PlayingAudioId _horn;

        [Inject]
        public void Construct(IVehicleService vehicleService, IInputService inputService) {
            _vehicleService = vehicleService;
            _inputService = inputService;
        }
        
        
        protected override void InitManager() {
            if (_inputService.IsNull()) {
                return;
            }
            
            // When the input service is missing, InitManager returns before this point, so neither
            // handler is registered.
            _inputService.SubscribeButtonPressed(HornActive, 33);
            _inputService.SubscribeButtonReleased(HornInactive, 33);
        }

        private void HornActive(InputEventData obj) {
             _horn = PlayEvent(AudioConstants.Event.Horn_On,
                _vehicleService.MainVehicle.Model3D);
         
        }
        
        private void HornInactive(InputEventData obj) {
            _horn = PlayEvent(AudioConstants.Event.Horn_Off,
                _vehicleService.MainVehicle.Model3D);
        }

        /// <summary>
        /// _horn holds whichever event played last, which may be Horn_Off rather than Horn_On.
        /// Stopping it ends that last event only.
        /// </summary>
        protected override void FinalizeManager() {
            StopEvent(ref _horn);
            _inputService.UnsubscribeButtonPressed(HornActive, 33);
            _inputService.UnsubscribeButtonReleased(HornInactive, 33);
            base.FinalizeManager();
        }
    }
}
