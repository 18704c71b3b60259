/*
 * Feeds normalized speed and RPM to the global audio service every frame and plays a reverse sound
 * while the gearbox is in the configured reverse gear. The engine, gearbox and static vehicle info
 * are fetched when the vehicle is ready. UpdateManager then depends on them being set. The reverse
 * handle is kept so that the loop starts once and can be stopped, including on finalize.
 */
using CommonUtils;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class MotorAudioManager : BaseAudioManager {

        /// <summary>
        /// This is the gear number treated as reverse. Unity serializes it as a public field, so
        /// each vehicle setup can supply its own value.
        /// </summary>
        public int ReverseGear;
        
        [Inject]
        private IVehicleService _vehicleService;

        private IVehicle _vehicle;
        private IGearbox _gearboxController;
        private IEngine _engine;
        private PlayingAudioId _backwards;
        private GameObject _model3D;
        private IStaticInfo _staticInfo;


        protected override void InitManager() {
            // The base setup runs before this manager waits for the vehicle to become ready.
            base.InitManager();
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }

        private void OnServiceReady() {
            _vehicle = _vehicleService.MainVehicle.Dynamics;
            _model3D = _vehicleService.MainVehicle.Model3D;
                
            _engine = _vehicle.GetInteriorComponent<IEngine>();
            _staticInfo = _vehicle.GetInteriorComponent<IStaticInfo>();
            _gearboxController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }

        /// <summary>
        /// Speed is rescaled against the vehicle's own MaxSpeed and RPM against the engine's
        /// MaxRpm. For example, 60 km/h on a vehicle with MaxSpeed 120 gives 0.5. Both values go to
        /// globalAudioService rather than this manager's SetValue.
        /// </summary>
        protected override void UpdateManager() {
            //Parameters
            globalAudioService.SetValue(AudioConstants.Parameters.Velocity,
                MathUtils.Scale(Mathf.Abs(_vehicle.VehicleRigidbody.SpeedInKilometersPerHour()), 0f,
                    _staticInfo.MaxSpeed, 0f, 1f));
            globalAudioService.SetValue(AudioConstants.Parameters.Rpm,
                MathUtils.Scale(_engine.Rpm(), 0f, _engine.MaxRpm, 0f, 1f));

            //Backwards
            if (_gearboxController.Gear() == ReverseGear) {
                // The handle check keeps one reverse loop running for as long as the gear stays in
                // reverse.
                if (_backwards.IsNull()) {
                    _backwards = this.PlayEvent(AudioConstants.Event.Reverse_On, _model3D);
                }
            }
            else {
                StopEvent(ref _backwards);
            }
        }

        protected override void FinalizeManager() {
            StopEvent(ref _backwards);
            base.FinalizeManager();
        }
    }
}
