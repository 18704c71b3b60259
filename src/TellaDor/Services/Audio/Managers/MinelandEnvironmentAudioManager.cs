/*
 * Starts the ambient sound on the main vehicle when it is ready, and posts the matching Amb_Off
 * event when the manager is finalized.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class MinelandEnvironmentAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService _vehicleService;

        protected override void InitManager() {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        /// <summary>
        /// Amb_Off is posted as its own event rather than stopping a kept handle.
        /// </summary>
        protected override void FinalizeManager() {
            PlayEvent(AudioConstants.Event.Amb_Off, _vehicleService.MainVehicle.Model3D);
        }

        private void OnVehicleReady() {
            PlayEvent(AudioConstants.Event.Amb_On, _vehicleService.MainVehicle.Model3D);
        }
    }
}
