/*
 * Plays the belt warning sound on the vehicle model when the belt is reported unfastened while the
 * engine runs and the vehicle moves. InitManager fetches the engine and sensor and subscribes to
 * the belt data bus key; the sound is decided only when that handler fires, not every frame.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class BeltAudioManager : BaseAudioManager {
        private IVehicleService _vehicleService;
        private PlayingAudioId _beltAudioId;
        private IEngine _engine;
        private IDataBusService _databusService;
        private ISensorController _sensor;
        
        /// <summary>
        /// Threshold in km/h, editable on the component; the speed must be strictly greater than
        /// this value.
        /// </summary>
        [SerializeField] private float _minSpeedToStartAudio = 0.25f;
        
        [Inject]
        public void Construct(IVehicleService vehicleService, IDataBusService dataBusService) {
            _vehicleService = vehicleService;
            _databusService = dataBusService;
        }

        protected override void InitManager() {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _sensor = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            _databusService.SubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
        }
        
        private void HandleBelt(DataBusObject beltState) {
            bool isConnected = (bool) beltState.Value;
            if (!isConnected && _engine.IsWorking() && _sensor.SpeedInKmPerHour > _minSpeedToStartAudio) {
               
                // The sound is posted once and its id kept; the else branch stops it and clears
                // the id.
                if (_beltAudioId == null) {
                    _beltAudioId = PlayEvent(AudioConstants.Event.Belt_On, _vehicleService.MainVehicle.Model3D);
                }
            } else {
                StopEvent(ref _beltAudioId);
            }
        }
        

        protected override void FinalizeManager() {
            // Unsubscribes before stopping, so no later belt value can start the sound again after
            // it is stopped.
            _databusService.UnsubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
            StopEvent(ref _beltAudioId);
            base.FinalizeManager();
        }
        
        private void CheackSignal(ref PlayingAudioId playingAudioId, float normalizedSignal, AudioID positiveEvent, AudioID negativeEvent, GameObject soundSource) {
            if (normalizedSignal > 0) {
                if (playingAudioId == null) {
                    playingAudioId = PlayEvent(positiveEvent, soundSource);
                }
            } else if (normalizedSignal < 0) {
                if (playingAudioId == null) {
                    playingAudioId = PlayEvent(negativeEvent, soundSource);
                }
            } else {
                StopEvent(ref playingAudioId);
            }
        }
    }
}
