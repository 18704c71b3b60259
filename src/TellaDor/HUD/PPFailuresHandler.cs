/*
 * Drives the failure lamps from bus flags and vehicle breakdown events. Breakdown writes update
 * cached flags for motor, overheating, fuel and light failures, while the oil, fuel and preheating
 * keys pass through ApplyOnPanel. Lamps are drawn only while the engine runs or while the key is
 * Off with the engine stopped. An ignition change to Off with the engine stopped lights the lamps
 * of ForceDisplayIndicators for two seconds and then redraws the normal state. The cached key and
 * engine state decide which path each handler takes.
 */
using System.Collections.Generic;
using Dependencies.Sirenix.OdinInspector;
using Rewired;
using TellaDor.Common.Data;
using TellaDor.Environment.Weather;
using TellaDor.Models;
using TellaDor.Services;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Image = UnityEngine.UI.Image;

namespace TellaDor.HUD
{
    public class PPFailuresHandler : GenericPanelHandler
    {
        private bool _isEngineRunning;
        private bool _isMotorFailure;
        private bool _isOverHeatedMotor;
        private bool _isFuelFailure;
        private bool _isLightsFailure;
        private HDES_PP_Failures _desc;
        /// <summary>
        /// -1 means no ignition value received yet; IndicatorsAnimation and IsEngineRunning treat
        /// it as a state that hides all lamps.
        /// </summary>
        private int _keyState = -1;
        
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.OilFailure, _desc.OilFailure);
            AddSprite(DataBusKey.FuelFailure, _desc.FuelFailure);
            AddSprite(DataBusKey.MotorPreheating, _desc.MotorPreheating);
        }

        /// <summary>
        /// The descriptor is fetched before the base call, so it is already set if the base
        /// initialisation runs InitDict, which reads it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = GetComponent<HDES_PP_Failures>();
            base.InitializeComponent(screen, descriptor);
        }
   
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            
            databus.SubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel); 
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel); 
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            DisplayIndicators(false);
        }

        private void DisplayIndicators(bool state)
        {
           
            // The oil, fuel and preheating lamps come from GetValue with state as its second
            // argument, the breakdown lamps come from the cached flags, and Airbag follows state
            // alone.
            SetActive(_desc.OilFailure, this.GetValue<bool>(DataBusKey.OilFailure, state));
            SetActive(_desc.FuelFailure, this.GetValue<bool>(DataBusKey.FuelFailure, state));
            SetActive(_desc.MotorPreheating, this.GetValue<bool>(DataBusKey.MotorPreheating, state));
            SetActive(_desc.OverHeatedMotor, _isOverHeatedMotor);
            SetActive(_desc.MotorFailure, _isMotorFailure);
            // FuelFailure was already set above; this later call with the breakdown flag decides
            // its final state.
            SetActive(_desc.FuelFailure, _isFuelFailure);
            SetActive(_desc.LightFailure, _isLightsFailure);
            SetActive(_desc.Airbag, state);
        }

        /// <summary>
        /// Sets every listed lamp to state, ignoring bus values and breakdown flags; it is used for
        /// the start-up test and for the no-ignition state.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_desc.OilFailure, state);
            SetActive(_desc.FuelFailure, state);
            SetActive(_desc.MotorPreheating, state);
            SetActive(_desc.OverHeatedMotor, state);
            SetActive(_desc.Airbag, state);
            SetActive(_desc.MotorFailure, state);
            SetActive(_desc.FuelFailure, state);
            SetActive(_desc.LightFailure, state);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // && binds tighter than ||, so the lamps draw when the engine runs or when the key is
            // Off with the engine stopped; e.g. key On with the engine stopped falls through and
            // hides the key's images.
            if (_isEngineRunning || _keyState == (int)IgnitionState.Off && !_isEngineRunning)
            {
                base.ApplyOnPanel(dataBusObject);
                return;
            }
            foreach (var image in sprites[dataBusObject.Id])
            {
                SetActive(image, false);
            }
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown)
            {
                var state = ((Breakdown)dataBusObject.Value).IsBrokenDown;
                // Overheating sets both the overheated and motor-failure flags, so clearing it
                // also clears motor failure even if an engine failure was reported earlier;
                // unlisted ids leave every flag unchanged.
                if (((Breakdown)dataBusObject.Value).Id == Id.EngineFailure)
                {
                    _isMotorFailure = state;
                }
                else if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    _isOverHeatedMotor = state;
                    _isMotorFailure = state;
                }
                else if (((Breakdown)dataBusObject.Value).Id == Id.NoFuel)
                {
                    _isFuelFailure = state;
                }
                else if (((Breakdown)dataBusObject.Value).Id == Id.LightsFailure)
                {
                    _isLightsFailure = state;
                }
                // This is the same gate as ApplyOnPanel; outside it the flags are only stored and
                // show on the next redraw.
                if (_isEngineRunning || _keyState == (int)IgnitionState.Off && !_isEngineRunning)
                {
                    SetActive(_desc.MotorFailure, _isMotorFailure);
                    SetActive(_desc.OverHeatedMotor, _isOverHeatedMotor);
                    SetActive(_desc.FuelFailure, _isFuelFailure);
                    SetActive(_desc.LightFailure, _isLightsFailure);
                }
            }
        }
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int) dataBusObject.Value;
            // Key Off with the engine stopped starts the two-second test, -1 hides everything, and
            // any other state leaves the lamps as they are.
            if (_keyState == (int)IgnitionState.Off && !_isEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2f));
            } else if (_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        private System.Collections.Generic.IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            // After the wait the lamps are redrawn from the cached state without rechecking the
            // key or the engine.
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            // With no ignition value yet and the engine stopped, every lamp is hidden; any other
            // case redraws from the cached flags.
            if (_keyState == -1 && !_isEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

    }
}
