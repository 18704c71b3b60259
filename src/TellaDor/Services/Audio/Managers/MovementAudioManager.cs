using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    /// <summary>
    /// Plays one movement loop chosen by vehicle type and drives its pitch parameter from body
    /// tilt.
    /// </summary>
    public class MovementAudioManager : BaseAudioManager {
        [SerializeField] private VehicleMovementType type;

        [Inject]
        private IVehicleService vehicleService;

        private PlayingAudioId movementAudio;

        private IVehicle vehicle;
        private VehicleBase v;

        private float maxR;


        protected override void InitManager() {
            // The cast requires the dynamics to be a VehicleDynamics.Vehicle; another
            // implementation throws here.
            v = ((VehicleDynamics.Vehicle) vehicleService.MainVehicle.Dynamics).VehicleBase;
            vehicle = vehicleService.MainVehicle.Dynamics;

            // Bus and Truck have their own events; any other type uses the generic movement event.
            if (type == VehicleMovementType.Bus) {
                movementAudio = PlayEvent(AudioConstants.Event.Movement_Bus, vehicleService.MainVehicle.Model3D);
                return;
            }

            if (type == VehicleMovementType.Truck) {
                movementAudio = PlayEvent(AudioConstants.Event.Movement_Truck, vehicleService.MainVehicle.Model3D);
                return;
            }

            movementAudio = PlayEvent(AudioConstants.Event.Movement, vehicleService.MainVehicle.Model3D);
        }

        protected override void UpdateManager() {
            if (v.IsNull()) {
                return;
            }

            //Pitch
            var pR = v.transform.rotation.eulerAngles.z;
            if (pR > 180) {
                pR -= 360;
            }

            var abs = pR;

            if (abs < 0) {
                abs *= -1;
            }

            var pP = v.transform.rotation.eulerAngles.x;

            if (pP > 180)
                pP -= 360;

            //Comparador
            var comparator = pP;
            if (comparator < 0)
                comparator *= -1;

            //Max
            if (comparator > abs) {
                abs = comparator;
            }

            //Play
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() > 10f) {
                SetValue(AudioConstants.Parameters.Pitch, MathUtils.Scale(abs, 0f, 45f, 0f, 1f));
            }
            else {
                SetValue(AudioConstants.Parameters.Pitch, 0);
            }
        }

        protected override void FinalizeManager() {
            if (movementAudio.IsNotNull()) {
                StopEvent(movementAudio);
                movementAudio = null;
            }

            base.FinalizeManager();
        }

        public enum VehicleMovementType {
            Truck,
            Bus,
            Car
        }
    }
}
