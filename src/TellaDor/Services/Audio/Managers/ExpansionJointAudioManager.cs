/*
 * Plays a sound on the main vehicle's 3D model each time the perception controller reports an
 * expansion-joint sensor change. It hooks onto that sensor event only once the vehicle service
 * reports the vehicle as ready, and it unhooks when the manager is finalized.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class ExpansionJointAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService vehicleService;

        protected override void InitManager() {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady() {
            vehicleService.MainVehicle.PerceptionController.OnExpansionJointSensorActivated +=
                OnExpansionJointSensorActivated;
        }

        /// <summary>
        /// A true argument plays Joint_In and false plays Joint_Out. Both play on the vehicle
        /// model, and no handle is kept because these are one-shot events.
        /// </summary>
        public void OnExpansionJointSensorActivated(bool activate) {
            PlayEvent(activate ? AudioConstants.Event.Joint_In : AudioConstants.Event.Joint_Out, vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager() {
            vehicleService.MainVehicle.PerceptionController.OnExpansionJointSensorActivated -=
                OnExpansionJointSensorActivated;
        }
    }
}
