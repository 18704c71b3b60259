/*
 * Drives a failure warning panel from three sources: bus value changes, breakdown events, and the
 * ignition key. Turning the key from -1 to another value lights every indicator for two seconds
 * and then shows the real state, and turning it back to -1 clears them. Whenever any failure is
 * present, a coroutine blinks the caution lamp. It keeps going until some handler finds no failure
 * and sets _Caution to false. The handlers share cached failure flags, _keyState and _Caution.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class DPFailuresHandler : GenericPanelHandler
    {
        private HDES_DP_Failures _descFailures;

        /// <summary>
        /// Last ignition key value, where -1 means no key state yet. It gates both the start-up
        /// animation and panel updates.
        /// </summary>
        private int _keyState = -1;

        private bool _isEngineRunning;
        private bool _isEngineFailure;
        private bool _isTransmissionFailure;
        private bool _isTransmissionOilFilterFailure;
        private bool _isWaterOverheating;
        private bool _isAirPressureWarning;
        /// <summary>
        /// True while the Caution coroutine is blinking. Setting it false makes that loop exit at
        /// its next wake-up.
        /// </summary>
        private bool _Caution;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_DP_Failures>();
            base.InitializeComponent(screen, descriptor);
        }

        #region MethodsOverride

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            // Breakdown uses the on-write hook rather than on-change, so every published breakdown
            // is handled even if it equals the previous value.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.DumpPosition, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.DumpPosition, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();

            // Starts with the engine treated as stopped and every indicator hidden until the key
            // or bus says otherwise.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        protected override void InitDict()
        {
            base.InitDict();

            AddSprite(DataBusKey.MotorOilPressure, _descFailures.EngineOilPressureWarning);
            AddSprite(DataBusKey.BatteryFailure, _descFailures.Battery);
        }

        /// <summary>
        /// Indicators update only while the engine runs or the key is at 0 (the second clause
        /// reduces to _keyState == 0). In any other state, the images registered for this key are
        /// hidden instead.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (dataBusObject.Id == DataBusKey.DumpPosition)
                {
                    // The dump position is handled here because it has no sprite entry, so the
                    // base ApplyOnPanel would not draw it.
                    SetActive(_descFailures.TipperPositionFailure, DumpPosition(dataBusObject));
                }

                if (sprites.ContainsKey(dataBusObject.Id))
                {
                    base.ApplyOnPanel(dataBusObject);
                }

                if (IsAnyFailure())
                {
                    // The guard stops a second blinking loop from starting. Caution sets _Caution
                    // to true before its first yield, so the flag is already set when
                    // StartCoroutine returns.
                    if (!_Caution)
                    {
                        StartCoroutine("Caution");
                    }
                }
                else
                {
                    _Caution = false;
                }
            }
            else if (sprites.ContainsKey(dataBusObject.Id))
            {
                foreach (Image image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        #endregion
        #region Private

        /// <summary>
        /// A dump value of 0.05 or more counts as out of position. For example, 0.04 gives false
        /// and 0.05 gives true.
        /// </summary>
        private bool DumpPosition(DataBusObject dataBusObject)
        {
            return (float)dataBusObject.Value >= 0.05f;
        }
        /// <summary>
        /// Example sequence: -1 to 0 stores 0 and starts the two-second animation, 0 to 1 only
        /// stores 1, and 1 to -1 hides everything and stops a running animation.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if(_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // Started by name so that StopCoroutine("InitialAnimation") can stop it.
                    StartCoroutine("InitialAnimation", 2.0f);
                }            
            }
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                }
            }  
        }

        /// <summary>
        /// Lights every indicator for the given time, then redraws from real data, using false for
        /// any bus key that has not been written.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);

            DisplayIndicators(false);
        }
        private void DisplayIndicators(bool state)
        {
            SetActive(_descFailures.TransmissionFailure, _isTransmissionFailure);
            SetActive(_descFailures.Battery, GetValue(DataBusKey.BatteryFailure, state));
            SetActive(_descFailures.EngineFailure, _isEngineFailure);
            SetActive(_descFailures.TransmissionOilFilterFailure, _isTransmissionOilFilterFailure);
            SetActive(_descFailures.EngineOilPressureWarning, GetValue(DataBusKey.MotorOilPressure, state));
            // The dump position is read from the bus with 0 as default, which is below the 0.05
            // threshold and so stays hidden.
            SetActive(_descFailures.TipperPositionFailure, DumpPosition(new DataBusObject(DataBusKey.DumpPosition, GetValue(DataBusKey.DumpPosition, 0f))));
            SetActive(_descFailures.AirPressureWarning, _isAirPressureWarning);
            SetActive(_descFailures.WaterOverheating, _isWaterOverheating);

            if (IsAnyFailure())
            {
                if (!_Caution)
                {
                    StartCoroutine("Caution");
                }
            }
            else
            {
                _Caution = false;
                // With no failures, the caution lamp simply follows state, which is false when
                // called from InitialAnimation.
                SetActive(_descFailures.Caution, state);
            }
        }
        /// <summary>
        /// Clearing _Caution here also ends a running blink loop at its next wake-up, so the forced
        /// state is not overwritten later.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_descFailures.TransmissionFailure, state);
            SetActive(_descFailures.Battery, state);
            SetActive(_descFailures.EngineFailure, state);
            SetActive(_descFailures.TransmissionOilFilterFailure, state);
            SetActive(_descFailures.EngineOilPressureWarning, state);
            SetActive(_descFailures.TipperPositionFailure, state);
            SetActive(_descFailures.AirPressureWarning, state);
            SetActive(_descFailures.WaterOverheating, state);
            _Caution = false;
            SetActive(_descFailures.Caution, state);
        }
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
        /// <summary>
        /// Only EngineFailure and Overheating breakdowns change flags here. Any breakdown write
        /// still re-evaluates the caution lamp.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown)
            {
                var isBrokenDown = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                if (((Breakdown)dataBusObject.Value).Id == Id.EngineFailure)
                {
                    _isEngineFailure = isBrokenDown;
                    SetActive(_descFailures.EngineFailure, isBrokenDown);
                }

                if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    _isWaterOverheating = isBrokenDown;
                    SetActive(_descFailures.WaterOverheating, isBrokenDown);
                }               

                if (IsAnyFailure())
                {
                    if (!_Caution)
                    {
                        StartCoroutine("Caution");
                    }
                }
                else
                {
                    _Caution = false;
                }
            }
        }

        /// <summary>
        /// Returns false when the key has never been written, and otherwise the stored value cast
        /// to bool.
        /// </summary>
        private bool TryRead(DataBusKey id)
        {
            return databus.TryRead(id, out DataBusObject data) && (bool)data.Value;
        }
        /// <summary>
        /// Mixes flags cached from breakdown events with live bus reads, so battery and oil
        /// pressure are checked at call time.
        /// </summary>
        private bool IsAnyFailure()
        {
            return _isTransmissionFailure ||
                   TryRead(DataBusKey.BatteryFailure) ||
                   _isEngineFailure ||
                   _isTransmissionOilFilterFailure ||
                   TryRead(DataBusKey.MotorOilPressure) ||
                   _isAirPressureWarning ||
                   _isWaterOverheating;
        }
        /// <summary>
        /// Toggles the lamp every 0.3 seconds, giving one on/off cycle each 0.6 seconds, and leaves
        /// it off when the loop ends.
        /// </summary>
        private IEnumerator Caution()
        {
            bool lastStatus = false;
            SetActive(_descFailures.Caution, false);
            _Caution = true;

            while (_Caution)
            {
                lastStatus = !lastStatus;
                SetActive(_descFailures.Caution, lastStatus);
                yield return new WaitForSeconds(0.3f);
            }

            SetActive(_descFailures.Caution, false);
        }

        private void OnDestroy()
        {
            StopCoroutine("Caution");
        }
        
        #endregion
    }
}
