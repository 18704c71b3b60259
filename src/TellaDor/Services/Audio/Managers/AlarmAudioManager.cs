/*
 * Plays the belt warning sound on this object while the ignition key value is known and the belt
 * button is not held, and stops it otherwise.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class AlarmAudioManager : BaseAudioManager {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IInputService inputService;
        [Inject] private IDataBusService _databus;
        private PlayingAudioId AlarmAudio;
        /// <summary>
        /// Stays -1 until the first ignition key change arrives, which keeps the alarm silent until
        /// then.
        /// </summary>
        private int _keyState = -1;

        protected override void InitManager() {
            base.InitManager();
            _databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IsWorking);
        }

        protected override void UpdateManager() {
            if (!inputService.GetButton(InputButtonMap.Belt) && _keyState >= 0) {
                if (ObjectUtil.IsNull(AlarmAudio)) {
                    AlarmAudio = PlayEvent(AudioConstants.Event.Belt_On, gameObject);
                }
            } else {
                // The ref overload nulls AlarmAudio, so the sound can start again later.
                StopEvent(ref AlarmAudio);
            }
        }

        private void IsWorking(DataBusObject obj) {
            _keyState = (int) obj.Value;
        }

        protected override void FinalizeManager() {
            StopEvent(ref AlarmAudio);
            _databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IsWorking);
        }
    }
}
