/*
 * Plays reverse and parking-sensor beep sounds while the vehicle is reversing with the engine
 * running. The beep level is driven by the sensed distance. The perception controller and the
 * engine and gearbox components are read in InitManager. The sensor's activation event updates a
 * local flag. UpdateManager first stops the beeps when the obstacle is out of range or the sensor
 * is off. It then stops everything outside reverse, and otherwise starts missing sounds and sets
 * the distance parameter.
 */
using Perception;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class ParkingSensorAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService vehicleService;
        
        PlayingAudioId ParkingSound;
        PlayingAudioId ReverseSound;

        IVehiclePerceptionController vehiclePerception;
        
        IGearbox gearbox;
        IVehicle vehicle;
        IEngine engine;

        /// <summary>
        /// This is updated only by the perception controller's activation event.
        /// </summary>
        bool activated = false;
        
        protected override void InitManager() {
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
            gearbox = vehicle.GetInteriorComponent<IGearbox>();

            vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
        }

        protected override void UpdateManager() {
            //Caso parking sensor inativo.
            if (vehiclePerception.DistanceDetectedInParkingSensor > 3f || !activated) {
                // 3 m is the sensor range used throughout. The beep loop stops beyond it or while
                // the sensor event last reported inactive.
                StopEvent(ref ParkingSound);
            }

            //Caso não esteja indo pra trás , não toque os beeps nem o reverse
            if (!engine.IsWorking() || gearbox.Gear() >= 0) {
                // Any gear of 0 or more counts as not reversing. Both loops stop there and the
                // parameter is not updated.
                StopEvent(ref ParkingSound);
                StopEvent(ref ReverseSound);
                return;
            }
            
            //Parameters
            SetValue(AudioConstants.Parameters.Distance,
                1f - (vehiclePerception.DistanceDetectedInParkingSensor / 3f));

            //EVENTS/
            //Ambient SFX
            if (ParkingSound.IsNull() && vehiclePerception.DistanceDetectedInParkingSensor <= 3f && vehiclePerception.IsParkingSensorActivated) {
                // The distance parameter set just above is 1 - d/3. For example, 0 m gives 1, 1.5
                // m gives 0.5 and 3 m gives 0. The beep also requires the controller's own
                // IsParkingSensorActivated, not just the local flag.
                ParkingSound = PlayEvent(AudioConstants.Event.Sensor_Park_On);
            }

            // Reverse_On plays whenever reversing with the engine on, whatever the sensor reports.
            // It is posted without a target object, unlike the vehicle-model events elsewhere.
            if (ReverseSound.IsNull()) {
                ReverseSound = PlayEvent(AudioConstants.Event.Reverse_On);
            }
        }

        private void OnParkingSensorActivate(bool activate) {
            activated = activate;
        }
        
        /// <summary>
        /// The reverse loop is not stopped here. The null check protects the unsubscribe when
        /// InitManager never reached its lookups.
        /// </summary>
        protected override void FinalizeManager() {
            StopEvent(ref ParkingSound);
            
            if (vehiclePerception != null) {
                vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
            }
        }
    }
}
