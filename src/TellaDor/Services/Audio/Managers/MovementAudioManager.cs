/*
 * Starts one continuous movement sound chosen by vehicle type and drives its Pitch parameter from
 * how far the vehicle body leans. InitManager reads the main vehicle's dynamics and its
 * VehicleBase. It then plays the Bus, Truck or generic event. Each frame, UpdateManager takes the
 * larger of the absolute roll and pitch angles and maps it to the parameter, but only while the
 * vehicle is moving fast. FinalizeManager stops the sound.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class MovementAudioManager : BaseAudioManager {
        [SerializeField] private VehicleMovementType type;

        [Inject]
        private IVehicleService vehicleService;

        private PlayingAudioId movementAudio;

        private IVehicle vehicle;
        private VehicleBase vehicleBase;

        private float maxR;


        protected override void InitManager() {
            // This cast requires the dynamics object to be a VehicleDynamics.Vehicle. Any other
            // type throws InvalidCastException before a sound is played.
            vehicleBase = ((VehicleDynamics.Vehicle) vehicleService.MainVehicle.Dynamics).VehicleBase;
            vehicle = vehicleService.MainVehicle.Dynamics;

            // Only Bus and Truck have their own events. Car, like any other value, falls through
            // to the generic Movement event.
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
            if (vehicleBase.IsNull()) {
                return;
            }

            //Pitch
            var roll = vehicleBase.transform.rotation.eulerAngles.z;
            // Unity reports Euler angles in the range 0–360. Subtracting 360 above 180 turns a
            // lean of 350 into -10, so a small lean either way gives a small number.
            if (roll > 180) {
                roll -= 360;
            }

            var tilt = roll;

            if (tilt < 0) {
                tilt *= -1;
            }

            var pitch = vehicleBase.transform.rotation.eulerAngles.x;

            if (pitch > 180)
                pitch -= 360;

            //Comparador
            var absPitch = pitch;
            if (absPitch < 0)
                absPitch *= -1;

            //Max
            if (absPitch > tilt) {
                // The stronger of the two leans wins. For example, a roll of -10 gives a tilt of
                // 10, and a pitch of 20 then raises tilt to 20.
                tilt = absPitch;
            }

            //Play
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() > 10f) {
                // Tilt is rescaled from 0–45 degrees, so a tilt of 20 gives about 0.44. At or
                // below 10 km/h, including negative readings, the parameter is held at 0.
                SetValue(AudioConstants.Parameters.Pitch, MathUtils.Scale(tilt, 0f, 45f, 0f, 1f));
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

        /// <summary>
        /// This is chosen per component through the serialized type field.
        /// </summary>
        public enum VehicleMovementType {
            Truck,
            Bus,
            Car
        }
    }
}
