/*
 * Drives the engine, start-up and reverse sounds for the lift vehicle's motor. It also feeds
 * normalized speed and RPM parameters to the audio system every frame. Once the vehicle is ready,
 * it fetches the ignition, engine and gearbox components. UpdateManager then compares the engine's
 * running state and the ignition status with the status from the previous frame, so that start and
 * stop sounds play once per transition. Handles are kept so that loops are not played twice and
 * can be stopped.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class LiftMotorAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService vehicleService;

        private IVehicle vehicleQuery;
        private IGearbox gearboxController;
        private IEngine engine;
        private IIgnitionController ignitionController;

        private PlayingAudioId IgnitionIn;
        private PlayingAudioId IgnitionOn;
        private PlayingAudioId IgnitionOff;
        private PlayingAudioId Backwards;

        /// <summary>
        /// This holds the ignition status from the end of the previous update. Starting at Off lets
        /// the first running frame count as a start.
        /// </summary>
        private IgnitionState lastState = IgnitionState.Off;


        protected override void InitManager() {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady() {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            ignitionController = vehicleQuery.GetInteriorComponent<IIgnitionController>();
            engine = vehicleQuery.GetInteriorComponent<IEngine>();
            gearboxController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager() {
            //Parameters
            SetValue(AudioConstants.Parameters.Velocity,
                MathUtils.Scale(Mathf.Abs(vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour()), 0f, 13f, 0f, 1f));
            // Speed is rescaled from the 0–13 km/h range and RPM from the 0–2500 range, so 6.5
            // km/h or 1250 RPM sits halfway along its range.
            SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(engine.Rpm(), 0f, 2500f, 0f, 1f));
            //Areas
            if (engine.IsWorking()) {
                // The start sounds play only on the frame where the engine runs and the previous
                // status was Off. The current status must also be Off or Ignite. The null checks
                // stop a second copy from playing if this branch runs again before the engine
                // stops.
                if (lastState == IgnitionState.Off) {
                    if (ignitionController.Status == IgnitionState.Off ||
                        ignitionController.Status == IgnitionState.Ignite) {
                        if (IgnitionIn.IsNull()) {
                            IgnitionIn = PlayEvent(AudioConstants.Event.Motor_In,
                                vehicleService.MainVehicle.Model3D);
                        }

                        if (IgnitionOn.IsNull()) {
                            IgnitionOn = PlayEvent(AudioConstants.Event.Motor_On,
                                vehicleService.MainVehicle.Model3D);
                        }

                        // Clearing the stop handle here allows Motor_Off to play again at the next
                        // shutdown. Without this, Motor_Off would play only once per cycle.
                        IgnitionOff = null;
                    }
                }

                // Gear -1 is treated as reverse. The reverse loop starts once and stops as soon as
                // any other gear is selected.
                if (gearboxController.Gear() == -1) {
                    if (Backwards.IsNull()) {
                        Backwards = PlayEvent(AudioConstants.Event.Reverse_On,
                            vehicleService.MainVehicle.Model3D);
                    }
                }
                else {
                    StopEvent(ref Backwards);
                }
            }
            else {
                // Motor_Off needs the status to have just changed to Off from something else. It
                // is also guarded by its handle, so a stall while the key stays in another
                // position plays no stop sound.
                if (lastState != IgnitionState.Off && ignitionController.Status == IgnitionState.Off) {
                    if (IgnitionOff.IsNull()) {
                        IgnitionOff = PlayEvent(AudioConstants.Event.Motor_Off, vehicleService.MainVehicle.Model3D);
                    }
                }

                // The start handle is dropped without stopping and the running loop is stopped,
                // so the next start can play the start sounds again.
                IgnitionIn = null;
                StopEvent(ref IgnitionOn);
                StopEvent(ref Backwards);
            }

            // This is stored at the end so that the next frame compares against this frame's
            // status.
            lastState = ignitionController.Status;
        }

        protected override void FinalizeManager() {
            StopEvent(ref IgnitionOn);
            StopEvent(ref IgnitionIn);
            StopEvent(ref IgnitionOff);
            StopEvent(ref Backwards);
        }
    }
}
