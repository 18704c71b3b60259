/*
 * Plays an orange or red warning tone while the main vehicle's brake assistant device is in the
 * matching mode. InitManager sets up the device at once if the vehicle service is ready, or
 * otherwise waits for its ready event. Either way, SubscribeToBrakeAssistantDevice parents this
 * object under the vehicle model and fetches the device, and it removes the whole object when the
 * device is absent or disabled. Mode changes then go through OnBrakeAssitantMode, which keeps at
 * most one of the two audio sources playing.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BrakeAssistantAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService vehicleService = default;
        /// <summary>
        /// Sources assigned on the object; both are enabled on init and disabled on finalize.
        /// </summary>
        public AudioSource audioSourceOrange;
        public AudioSource audioSourceRed;

        private VehicleDynamics.IBrakeAssistantDevice _brakeAssistantDevice;

        protected override void InitManager()
        {
            if (vehicleService.IsServiceReady)
            {
                SubscribeToBrakeAssistantDevice();
            }
            else
            {
                vehicleService.OnServiceReady += OnVehicleServiceReady;
            }
            this.audioSourceOrange.enabled = true;
            this.audioSourceRed.enabled = true;
        }

        private void OnVehicleServiceReady(IService service)
        {
            // Unsubscribes before setting up so the ready event triggers the setup only once.
            vehicleService.OnServiceReady -= OnVehicleServiceReady;
            SubscribeToBrakeAssistantDevice();
        }

        private void SubscribeToBrakeAssistantDevice()
        {
            transform.SetParent(vehicleService.MainVehicle.Model3D.transform);
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

            _brakeAssistantDevice = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IBrakeAssistantDevice>();
            if (_brakeAssistantDevice == null || !_brakeAssistantDevice.IsBrakeAssistantDeviceEnabled)
            {
                // Unity carries out Destroy at the end of the frame, so the return is what keeps
                // the mode handler from being attached.
                Destroy(gameObject);
                return;
            }

            _brakeAssistantDevice.OnBrakeAssitantMode += OnBrakeAssitantMode;
            // Applies the current mode right away so a device already in orange or red sounds
            // without waiting for the next change.
            OnBrakeAssitantMode(_brakeAssistantDevice.CurrentMode);
        }

        protected override void FinalizeManager()
        {
            // Unity's overloaded truth test also treats destroyed sources as false.
            if (audioSourceOrange)
            {
                audioSourceOrange.enabled = false;
            }
            if (audioSourceRed)
            {
                audioSourceRed.enabled = false;
            }
            if (ObjectUtil.IsNotNull(_brakeAssistantDevice))
            {
                _brakeAssistantDevice.OnBrakeAssitantMode -= OnBrakeAssitantMode;
            }
        }

        private void OnBrakeAssitantMode(VehicleDynamics.BrakeAssistantDevice.Mode mode)
        {
            switch (mode)
            {
                case VehicleDynamics.BrakeAssistantDevice.Mode.DEFAULT:
                case VehicleDynamics.BrakeAssistantDevice.Mode.GREEN:
                case VehicleDynamics.BrakeAssistantDevice.Mode.YELLOW:
                    StopAudioSources();
                    break;
                case VehicleDynamics.BrakeAssistantDevice.Mode.ORANGE:
                    PlayAudioSource(audioSourceOrange);
                    break;
                case VehicleDynamics.BrakeAssistantDevice.Mode.RED:
                    PlayAudioSource(audioSourceRed);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        private void PlayAudioSource(AudioSource audioSource)
        {
            // Stopping both first means a switch from orange to red never leaves both tones
            // audible.
            StopAudioSources();
            audioSource.Play();
        }

        private void StopAudioSources()
        {
            audioSourceOrange.Stop();
            audioSourceRed.Stop();
        }
    }
}
