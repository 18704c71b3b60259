/*
 * Shows a brake assistant icon whose colour follows the device's mode, blinking at two speeds for
 * the middle modes. It attaches to the device once the vehicle service is ready, either at once or
 * through a one-time ready event. It then applies the device's current status and mode so the icon
 * starts in the correct state. Mode changes and the blinking coroutine coordinate through
 * _changeMode.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.BrakeAssistantDevice;
using Mode = VehicleDynamics.BrakeAssistantDevice.Mode;
using Status = VehicleDynamics.BrakeAssistantDevice.Status;

namespace TellaDor.HUD
{
    public class HCOM_BrakeAssistantHandler : GenericPanelHandler
    {
        private HDES_BrakeAssistant _descriptor;
        private IBrakeAssistantDevice _brakeAssistantDevice;
        /// <summary>
        /// Set by each mode change to end a running Animation loop.
        /// </summary>
        private bool _changeMode;
        /// <summary>
        /// Last status from the device. While it is DISABLED, the base display calls leave the icon
        /// alone.
        /// </summary>
        private Status _status;

        /// <summary>
        /// The icon stays disabled until the device reports a mode. If the service is not ready
        /// yet, setup waits for its ready event.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_BrakeAssistant) descriptor;
            _descriptor.BrakeAssistant.enabled = false;
            
            base.InitializeComponent(screen, descriptor);
            
            if (vehicleService.IsServiceReady)
            {
                SubscribeToBrakeAssistantDevice();
            }
            else
            {
                vehicleService.OnServiceReady += OnVehicleServiceReady;
            }
        }
        protected override void ForceDisplayIndicators(bool state)
        {
            if (_status == Status.DISABLED)
            {
                return;
            }
            
            if (ObjectUtil.IsNotNull(_descriptor.BrakeAssistant))
            {
                SetActive(_descriptor.BrakeAssistant, state);
            }
        }

        protected override void DisplayIndicators(bool state)
        {
            if (_status == Status.DISABLED)
            {
                return;
            }
            
            if (ObjectUtil.IsNotNull(_descriptor.BrakeAssistant))
            {
                SetActive(_descriptor.BrakeAssistant, state);
            }
        }

        protected override void Close()
        {
            base.Close();
            
            if (ObjectUtil.IsNotNull(_brakeAssistantDevice))
            {
                _brakeAssistantDevice.OnBrakeAssitantMode -= OnBrakeAssitantMode;
            }
        }

        /// <summary>
        /// Removes itself first, so the device subscription happens only once.
        /// </summary>
        private void OnVehicleServiceReady(IService service)
        {
            vehicleService.OnServiceReady -= OnVehicleServiceReady;
            SubscribeToBrakeAssistantDevice();
        }

        private void SubscribeToBrakeAssistantDevice()
        {
            _brakeAssistantDevice = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IBrakeAssistantDevice>();

            // A missing or disabled device leaves no handlers attached, so the icon remains
            // disabled.
            if (_brakeAssistantDevice == null ||
                !_brakeAssistantDevice.IsBrakeAssistantDeviceEnabled)
            {
                return;
            }

            _brakeAssistantDevice.OnBrakeAssitantStatus += OnBrakeAssitantStatus;
            OnBrakeAssitantStatus(_brakeAssistantDevice.CurrentState);

            _brakeAssistantDevice.OnBrakeAssitantMode += OnBrakeAssitantMode;
            OnBrakeAssitantMode(_brakeAssistantDevice.CurrentMode);
        }

        /// <summary>
        /// Any status other than ENABLED or DISABLED throws. DISABLED also stops any blinking so
        /// the hidden icon does not flash back on.
        /// </summary>
        private void OnBrakeAssitantStatus(Status status)
        {
            _status = status;
            switch (status)
            {
                case Status.ENABLED:
                    SetActive(_descriptor.BrakeAssistant, true);
                    break;
                case Status.DISABLED:
                    coroutineService.StopAllCoroutines(this);
                    SetActive(_descriptor.BrakeAssistant, false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        /// <summary>
        /// UpdateMode stops every coroutine, so the blinking started for YELLOW and ORANGE has to
        /// come after it. YELLOW toggles every 0.2 seconds and ORANGE every 0.15 seconds.
        /// </summary>
        private void OnBrakeAssitantMode(Mode mode)
        {
            _changeMode = true;

            switch (mode)
            {
                case Mode.GREEN:
                    UpdateMode(_descriptor.GreenColor);
                    break;
                case Mode.YELLOW:
                    UpdateMode(_descriptor.YellowColor);
                    coroutineService.StartCoroutine(this, Animation(0.2f));
                    break;
                case Mode.ORANGE:
                    UpdateMode(_descriptor.OrangeColor);
                    coroutineService.StartCoroutine(this, Animation(0.15f));
                    break;
                case Mode.RED:
                    UpdateMode(_descriptor.RedColor);
                    break;
                case Mode.DEFAULT:
                    UpdateMode(_descriptor.DefaultColor);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }

        private void UpdateMode(Color color)
        {
            coroutineService.StopAllCoroutines(this);
            _descriptor.BrakeAssistant.enabled = true;            
            _descriptor.BrakeAssistant.color = color;
        }

        /// <summary>
        /// Waits, shows the icon, waits, hides it, and repeats until _changeMode becomes true. With
        /// 0.2 seconds, one full blink takes 0.4 seconds.
        /// </summary>
        private IEnumerator<float> Animation(float seconds)
        {
            _changeMode = false;
            
            while (!_changeMode)
            {
                yield return CoroutineUtils.WaitForSeconds(seconds);
                _descriptor.BrakeAssistant.enabled = true;

                yield return CoroutineUtils.WaitForSeconds(seconds);
                _descriptor.BrakeAssistant.enabled = false;
            }
        }
    }
}
