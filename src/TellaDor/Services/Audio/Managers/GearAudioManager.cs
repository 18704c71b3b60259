/*
 * Plays a gear-change sound each time the gearbox reports a different gear while the engine is
 * running. The engine and gearbox are looked up when the vehicle service reports the vehicle
 * ready. UpdateManager then compares the current gear with the last one it saw.
 */
using Configuration;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class GearAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService vehicleService;

        [Inject]
        private TellaDor.Configuration.IConfiguration config;

        private IVehicle vehicle;
        private IEngine engine;
        private IGearbox gearbox;
        private int gear;

        protected override void InitManager() {
            vehicleService.SubscribeVehicleReady(onServiceReady);
            
            initialized = true;
            base.InitManager();
            
        }

        
        private void onServiceReady() {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
        }

        /// <summary>
        /// This relies on onServiceReady having already set engine and gearbox. The gear field
        /// starts at 0, so the first running frame in any other gear plays the sound once. Gear
        /// changes made while the engine is off are caught on the next running frame.
        /// </summary>
        protected override void UpdateManager() {
            if (engine.IsWorking() && gearbox.Gear() != gear) {
                
                gear = gearbox.Gear();

                PlayEvent(AudioConstants.Event.Marcha_In, vehicleService.MainVehicle.Model3D);
            }
        }
    }
}
