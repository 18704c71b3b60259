/*
 * Plays an air brake release sound when the first wheel's brake torque drops after a strong brake
 * application.
 */
using TellaDor.FSM.Global;
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class AirBrakeAudioManager : BaseAudioManager {
        [Inject] private IVehicleService vehicleService;
        
        private VehiclePhysics.VehicleBase vb;



        private float maxTorque;

        protected override void InitManager() {
            vb  = ((VehicleDynamics.Vehicle) vehicleService.MainVehicle.Dynamics).VehicleBase;
        }
    
        protected override void UpdateManager() {
        
            if (vb.wheelState.Length != 0) {
                PlayBrake(vb.wheelState[0].brakeTorque);
            }
        }


        public void PlayBrake(float torque) {
            // Example: torque peaks at 6000, then reads 4500; 4500 + 1000 < 6000 and 6000 > 5000,
            // so the sound plays and the peak resets to 4500, which blocks repeats until a peak
            // above 5000 builds again.
            if (torque + 1000 < maxTorque && maxTorque > 5000) {
                PlayEvent(AudioConstants.Event.Air_Brake, vehicleService.MainVehicle.Model3D);
                maxTorque = torque;
            }

            if (maxTorque < torque) {
                maxTorque = torque;
            }
        }
    }
}
