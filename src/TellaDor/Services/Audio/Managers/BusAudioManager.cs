/*
 * Drives bus cabin audio. A passenger crowd event and an interior ambience event start on init,
 * and a crowd-intensity parameter follows the cargo fill level. A speed parameter and a ramp sound
 * are updated every frame, and a coroutine plays random passenger noises. InitManager must fetch
 * the cargo before the first Cargo_OnLoadChanged call, which reads it. FinalizeManager stops the
 * coroutine and the crowd event before handing on to the base class.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BusAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService vehicleService = default;
        private ICargo cargo = default;
        private IRampControl ramp = default;
        private PlayingAudioId PassengersAudio = default;
        private PlayingAudioId InteriorAudio = default;
        private AudioID[] randomEvents = {
            AudioConstants.Event.Cough,
            AudioConstants.Event.Telephone
        };
        private PlayingAudioId RampMoving;

        protected override void InitManager()
        {
            cargo = vehicleService.MainVehicle.GetComponentInVehicle<ICargo>();
            ramp = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();
            PassengersAudio = PlayEvent(AudioConstants.Event.Crowd_Bus_In, gameObject);
            InteriorAudio = PlayEvent(AudioConstants.Event.Interior_Velocity, gameObject);
            Cargo_OnLoadChanged();

            cargo.OnLoadChanged += Cargo_OnLoadChanged;
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform, transform);
            StartCoroutine(Co_RandomEvents());
        }

        protected override void UpdateManager()
        {
            // Absolute speed, so reversing counts too, scaled from 0–130 km/h onto 0–1; for
            // example 65 km/h gives 0.5.
            float velocity = MathUtils.Scale(Mathf.Abs(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour()), 0, 130, 0, 1);

            globalAudioService.SetValue(AudioConstants.Parameters.Velocity,
                velocity,
                gameObject);
            UpdateRampSound();
        }

        private void UpdateRampSound()
        {
            // A bus without a ramp component skips the ramp sound entirely.
            if (ramp == null)
            {
                return;
            }

            // RampMoving works as a latch. The event starts once when motion begins, then is
            // stopped and cleared when it ends, so it is not restarted every frame.
            if (ramp.IsMoving && ObjectUtil.IsNull(RampMoving))
            {
                RampMoving = PlayEvent(AudioConstants.Event.Entrance_Ramp, gameObject);
            }
            else if (!ramp.IsMoving && ObjectUtil.IsNotNull(RampMoving))
            {
                StopEvent(RampMoving, true);
                RampMoving = null;
            }
        }

        private void Cargo_OnLoadChanged()
        {
            globalAudioService.SetValue(AudioConstants.Parameters.Crowd_Intensity_Bus_In, cargo.FillLevel());
        }

        IEnumerator Co_RandomEvents()
        {
            while (true)
            {
                // A fuller bus raises the upper bound of the wait; with fill level 1 the wait is
                // between 30 and 60 seconds.
                yield return new WaitForSeconds(Random.Range(30f, 60f * cargo.FillLevel()));
                if(cargo.FillLevel() > 0f)
                {
                   // The integer overload excludes the upper bound, so the index is 0 or 1.
                   PlayEvent(randomEvents[Random.Range(0, randomEvents.Length)], gameObject);
                }
            }
        }

        protected override void FinalizeManager()
        {
            StopAllCoroutines();
            if (ObjectUtil.IsNotNull(PassengersAudio))
            {
                StopEvent(PassengersAudio, true);
                PassengersAudio = null;
            }
            base.FinalizeManager();
        }
    }
}
