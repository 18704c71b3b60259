/*
 * Drives the blind-spot indicator of one rearview panel, left or right by a serialized flag. After
 * injection it waits for the vehicle to get the perception controller and for the data bus to
 * subscribe to engine and blinker changes. Each frame it polls perception and redraws only when
 * its side's detection or blinker state changed since the last redraw: green with nothing on its
 * side, orange with an entity there, red and blinking when that side's blinker is also on. The
 * indicator is hidden while the engine is off or the sensor is disabled.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Perception;
using Zenject;
using TellaDor.Services;

namespace TellaDor.HUD
{
    public class IG_RearviewPanelHandler : MonoBehaviour
    {

        public Image BlindSpotImage;
        public Image LaneImage;

        /// <summary>
        /// True si está el es RightPanel, false si es el leftPanel
        /// </summary>
        [SerializeField]
        private bool _isRightRearview;
        public bool isRightRearview
        {
            get { return _isRightRearview; }
            set { _isRightRearview = value; }
        }
        private bool _isEngineRunning;

        /// <summary>
        /// Perception flags as last drawn, compared each frame to detect changes.
        /// </summary>
        private bool _isEntityInBlindSpotOnTheLeft;
        private bool _isEntityInBlindSpotOnTheRight;
        /// <summary>
        /// Blinker states from the bus; only stored here and picked up by the next frame's check.
        /// </summary>
        private bool _activeLeftBlindSpot;
        private bool _activeRightBlindSpot;

        /// <summary>
        /// Blinker states as last drawn, so a blinker toggle alone triggers a redraw.
        /// </summary>
        private bool _RightBlindSpotLastState;
        private bool _LeftBlindSpotLastState;
        protected IEnumerator animRoutine;
        /// <summary>
        /// Seconds per alpha toggle, so one on-off cycle lasts 0.6 s in scaled time.
        /// </summary>
        private const float BlinkRate = .3f;

        #region VehicleReferences
        IDataBusService databus;
        /// <summary>
        /// Guards against subscribing twice, as registration can come from PostInject or from the
        /// ready event.
        /// </summary>
        bool registered = false;
        #endregion

        [Inject]
        public void PostInject(IVehicleService _vehicleService, IDataBusService dataBusService)
        {
            vehicleService = _vehicleService;
            // Until this callback stores the perception controller, CheckBlindSpot returns early.
            vehicleService.SubscribeVehicleReady(onServiceReady);

            databus = dataBusService;
            if (!databus.IsServiceReady)
                databus.OnServiceReady += OnDataBusServiceReady;
            else
                RegisterChangedValue();
        }
        void OnDataBusServiceReady(IService service)
        {
            RegisterChangedValue();
        }
        void onServiceReady()
        {
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
        }

        private void RegisterChangedValue()
        {
            if (databus.IsServiceReady && !registered)
            {
                registered = true;
                databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
                databus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);
                databus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
                // Seeds the engine state from the bus, defaulting to off when the key is unset.
                IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, GetValue(DataBusKey.EngineRunning, false)));
            }
        }

        private void Start()
        {
            _isEntityInBlindSpotOnTheLeft = false;
            _isEntityInBlindSpotOnTheRight = false;
            _isEngineRunning = false;
            // Starts hidden with no entity assumed on either side.
            HideRearview();
        }

        /// <summary>
        /// Removes the engine-running subscription only when it was made.
        /// </summary>
        private void OnDestroy()
        {
            if (registered)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
                registered = false;
            }
        }
        #region Vehicle References
        IVehicleService vehicleService;
        IVehiclePerceptionController vehiclePerception;
        #endregion

        private void Update()
        {
            CheckBlindSpot();
        }

        private void CheckBlindSpot()
        {
            if (ObjectUtil.IsNull(vehiclePerception))
            {
                return;
            }
            // Each panel checks only its own side: the left branch needs the flag false and the
            // right branch needs it true.
            if (!_isRightRearview && (vehiclePerception.IsEntityInBlindSpotOnTheLeft != _isEntityInBlindSpotOnTheLeft
                || _LeftBlindSpotLastState != _activeLeftBlindSpot))
            {
                _isEntityInBlindSpotOnTheLeft = vehiclePerception.IsEntityInBlindSpotOnTheLeft;
                _LeftBlindSpotLastState = _activeLeftBlindSpot;
                ShowBlindSpotInRearview();
            }
            else
                if (_isRightRearview && (vehiclePerception.IsEntityInBlindSpotOnTheRight != _isEntityInBlindSpotOnTheRight
                || _RightBlindSpotLastState != _activeRightBlindSpot))
            {
                _isEntityInBlindSpotOnTheRight = vehiclePerception.IsEntityInBlindSpotOnTheRight;
                _RightBlindSpotLastState = _activeRightBlindSpot;
                ShowBlindSpotInRearview();
            }
        }

        private void ShowBlindSpotInRearview()
        {
            if (_isEngineRunning && vehiclePerception.IsBlindSpotSensorEnabled)
            {
                // Stops any running blink and restores full opacity so a previous blink cannot
                // leave the image transparent.
                if (animRoutine != null)
                {
                    StopCoroutine(animRoutine);
                    animRoutine = null;
                    BlindSpotImage.CrossFadeAlpha(1, 0, true);
                }
                // Without any entity the indicator is green whatever the side flags say.
                if (vehiclePerception.IsEntityInBlindSpot)
                {
                    if (!_isRightRearview)
                    {
                        if (_isEntityInBlindSpotOnTheLeft)
                        {
                            // Red and blinking when this side's blinker is on with an entity
                            // there; orange without the blinker.
                            if (_activeLeftBlindSpot)
                            {
                                BlindSpotImage.color = HUDDefaultConstants.RedColor;
                                animRoutine = BlinkingBlindSpot(BlindSpotImage);
                                StartCoroutine(animRoutine);
                            }
                            else
                            {
                                BlindSpotImage.color = HUDDefaultConstants.OrangeColor;
                            }
                        }
                        else
                        {
                            BlindSpotImage.color = HUDDefaultConstants.GreenColor;
                        }
                    }
                    else
                    {
                        if (_isEntityInBlindSpotOnTheRight)
                        {
                            if (_activeRightBlindSpot)
                            {
                                BlindSpotImage.color = HUDDefaultConstants.RedColor;
                                animRoutine = BlinkingBlindSpot(BlindSpotImage);
                                StartCoroutine(animRoutine);
                            }
                            else
                            {
                                BlindSpotImage.color = HUDDefaultConstants.OrangeColor;
                            }
                        }
                        else
                        {
                            BlindSpotImage.color = HUDDefaultConstants.GreenColor;
                        }
                    }
                }
                else
                {
                    BlindSpotImage.color = HUDDefaultConstants.GreenColor;
                }
                // Every branch with the engine on and the sensor enabled ends with the indicator
                // shown.
                BlindSpotImage.gameObject.SetActive(true);
            }
            else
            {
                HideRearview();
            }
        }
        /// <summary>
        /// Same blink reset as the redraw, then deactivates the indicator.
        /// </summary>
        private void HideRearview()
        {
            if (animRoutine != null)
            {
                StopCoroutine(animRoutine);
                animRoutine = null;
                BlindSpotImage.CrossFadeAlpha(1, 0, true);
            }
            BlindSpotImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Engine changes redraw immediately rather than waiting for a perception change.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            ShowBlindSpotInRearview();
        }

        private void HandleLeftBlinkerLights(DataBusObject data)
        {
            // Updates only for messages carrying the left blinker key; the value must be a boxed
            // bool.
            _activeLeftBlindSpot = data.Id.Equals(DataBusKey.LeftBlinkerLights) ? (bool)data.Value : _activeLeftBlindSpot;
        }

        private void HandleRightBlinkerLights(DataBusObject data)
        {
            _activeRightBlindSpot = data.Id.Equals(DataBusKey.RightBlinkerLights) ? (bool)data.Value : _activeRightBlindSpot;
        }

        /// <summary>
        /// Returns the stored value cast to T, or the default when the key has not been written.
        /// </summary>
        private T GetValue<T>(DataBusKey id, T defaultValue)
        {
            DataBusObject o;
            if (!databus.TryRead(id, out o))
            {
                return defaultValue;
            }
            return (T)o.Value;
        }

        /// <summary>
        /// Toggles alpha instantly between 0 and 1 until stopped; the first loop pass sets it to 1
        /// in the same frame, so the image starts visible.
        /// </summary>
        private IEnumerator BlinkingBlindSpot(Image image)
        {
            float lastStatus = 0;
            image.CrossFadeAlpha(lastStatus, 0, true);
            while (true)
            {
                lastStatus = (lastStatus == 0) ? 1f : 0f;
                image.CrossFadeAlpha(lastStatus, 0, true);
                yield return new WaitForSeconds(BlinkRate);
            }
        }
    }
}
