/*
 * Shows or hides dashboard warning lamps from data-bus values. InitDict maps bus keys to lamp
 * images, and ApplyOnPanel toggles every image registered for a key. Turtle-mode writes, belt
 * writes, engine-running changes and ignition changes each have their own handler. The last
 * ignition state and the engine-running flag are cached in fields and gate the lamps. Bus-driven
 * lamps light only while the key is not Off, and HandleIgnition lights its own group of four with
 * the key Off and the engine stopped. Each subscription in SubscribeToBus has a matching removal
 * in UnsubscribeToBus.
 */
using Zenject;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class HCOM_LSP_LightIndicators : GenericPanelHandler
    {
        private IInputService _inputService;
        /// <summary>
        /// Engine-running flag from the bus, read by HandleIgnition to decide the key-off lamp
        /// group.
        /// </summary>
        private bool _isEngineRunning;

        private bool _initialStateBelt;
        private bool _initialStateBattery;
        private bool _initialStateRotatory;
        /// <summary>
        /// Last ignition state from the bus; it starts at Off, so every lamp gated on it stays dark
        /// until an ignition value arrives.
        /// </summary>
        private VehicleDynamics.IgnitionState _keyState = VehicleDynamics.IgnitionState.Off;
        private HDES_LSP_LightIndicators _descLightIndicators;

        private System.Collections.Generic.IEnumerator<float> _coroutine;
        private int _failuresActive;
        [Inject]
        private void Construct(IInputService inputService)
        {
            _inputService = inputService;
        }
        /// <summary>
        /// Registers the lamp image for each bus key in the sprite table; ApplyOnPanel finds images
        /// only through these keys.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _descLightIndicators.ParkingBreak);
            AddSprite(DataBusKey.WarningLights, _descLightIndicators.Warning);
            AddSprite(DataBusKey.MotorOilPressure, _descLightIndicators.OilPressure);
            AddSprite(DataBusKey.BatteryFailure, _descLightIndicators.Battery);
            AddSprite(DataBusKey.MotorOilTem, _descLightIndicators.HighTemperature);
            AddSprite(DataBusKey.Belt, _descLightIndicators.SeatBelt);
        }
        /// <summary>
        /// The descriptor is fetched before the base call, so it is already set if the base
        /// initialisation runs InitDict or a handler, all of which dereference it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLightIndicators = GetComponent<HDES_LSP_LightIndicators>();
            base.InitializeComponent(screen, descriptor);
        }
        /// <summary>
        /// Turtle mode, belt and breakdown use the write subscription and the rest use the change
        /// subscription; UnsubscribeToBus must remove the same key, handler and kind.
        /// </summary>
        protected override void SubscribeToBus()
        {
            databus.SubscribeOnWriteValue(DataBusKey.TurtleMode, HandleTurtleEvent);
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnWriteValue(DataBusKey.Belt, HandleBeltEvent);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        /// <summary>
        /// Seeding the engine flag as stopped lights MotorFailure, then DisplayIndicators(false)
        /// hides every lamp including it, because false wins whatever the key state.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            DisplayIndicators(false);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnWriteValue(DataBusKey.TurtleMode, HandleTurtleEvent);
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnWriteValue(DataBusKey.Belt, HandleBeltEvent);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }


        private void HandleTurtleEvent(DataBusObject obj)
        {
            var state = (bool)obj.Value;
            // The slow-speed lamp follows the written value but stays dark while the key is Off.
            SetActive(_descLightIndicators.SlowSpeedMode, state && _keyState != VehicleDynamics.IgnitionState.Off);
        }

        private void HandleBeltEvent(DataBusObject obj)
        {
            var state = (bool)obj.Value;
            // The seat-belt lamp is lit by a false value, not a true one, and only while the key
            // is not Off.
            SetActive(_descLightIndicators.SeatBelt, !state && _keyState != VehicleDynamics.IgnitionState.Off);
        }

        private void HandleIgnition(DataBusObject dataBusObject)
        {
            // The ignition arrives on the bus as an int; it is cast to IgnitionState and cached
            // for the other handlers.
            var state = (int)dataBusObject.Value;
            _keyState = (VehicleDynamics.IgnitionState)state;


            // These four lamps light together only with the key Off and the engine stopped, e.g.
            // key Off plus engine flag false shows all four, while any other key state or a
            // running engine hides them.
            SetActive(_descLightIndicators.MotorFailure, _keyState == VehicleDynamics.IgnitionState.Off && !_isEngineRunning);
            SetActive(_descLightIndicators.Battery, _keyState == VehicleDynamics.IgnitionState.Off && !_isEngineRunning);
            SetActive(_descLightIndicators.HighTemperature, _keyState == VehicleDynamics.IgnitionState.Off && !_isEngineRunning);
            SetActive(_descLightIndicators.OilPressure, _keyState == VehicleDynamics.IgnitionState.Off && !_isEngineRunning);
        }


        /// <summary>
        /// Caches the flag; a stop lights MotorFailure at once whatever the key state, while a
        /// start leaves the lamps as they are until the next ignition change.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;

            if (!_isEngineRunning)
            {
                SetActive(_descLightIndicators.MotorFailure, true);
            }
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            foreach (var image in sprites[dataBusObject.Id])
            {

                // Each image registered for the key shows only when the value is true and the key
                // is not Off.
                SetActive(image, (bool)dataBusObject.Value && _keyState != VehicleDynamics.IgnitionState.Off);
            }
        }

        private void DisplayIndicators(bool state)
        {
            // Key Off forces every lamp dark even when state is true.
            var stateToUse = state && _keyState != VehicleDynamics.IgnitionState.Off;
            
            SetActive(_descLightIndicators.ParkingBreak, stateToUse);
            SetActive(_descLightIndicators.Warning, stateToUse);
            SetActive(_descLightIndicators.MotorFailure, stateToUse);
            SetActive(_descLightIndicators.HighTemperature, stateToUse);
            SetActive(_descLightIndicators.OilPressure, stateToUse);
            SetActive(_descLightIndicators.Battery, stateToUse);
            SetActive(_descLightIndicators.SlowSpeedMode, stateToUse);
            SetActive(_descLightIndicators.SeatBelt, stateToUse);
        }

        private void TurtleEvent(InputEventData inputEventData)
        {
            SetActive(_descLightIndicators.SlowSpeedMode, _keyState != VehicleDynamics.IgnitionState.Off && inputEventData.GetButton() == true);
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            var breakdown = (Breakdown)dataBusObject.Value;

        }
    }
}
