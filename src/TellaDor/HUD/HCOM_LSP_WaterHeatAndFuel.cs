/*
 * Fills the water-temperature and fuel bars and tints their icons from bus values, gated by the
 * cached ignition state. HandleIgnition shows or hides the icons and labels and parks both bars at
 * full fill when the key is Off. Otherwise it redraws both bars from the current bus values,
 * because the two bar handlers ignore updates while the key is Off.
 */
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine.UI;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_LSP_WaterHeatAndFuel : GenericPanelHandler
    {
        /// <summary>
        /// Tint used for both icons when their value passes its warning threshold.
        /// </summary>
        private static readonly UnityEngine.Color WarningColor = UnityEngine.Color.HSVToRGB(0f, 76f, 100f);

        private HDES_LSP_WaterHeatAndFuel _descriptor;
        private IgnitionState _keyState;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_LSP_WaterHeatAndFuel)ComponentDescriptor;
        }

        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.SubscribeOnChangeValue(DataBusKey.MotorWTem, ChangeTemperatureBar);
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, ChangeFuelBar);
        }

        private void HandleIgnition(DataBusObject obj)
        {
            var state = (int)obj.Value;
            _keyState = (IgnitionState)state;

            var stateToUse = _keyState != IgnitionState.Off;


            SetActive(_descriptor.FuelIcon, stateToUse);
            SetActive(_descriptor.WaterIcon, stateToUse);
            SetImagesActive(_descriptor.LabelImages, stateToUse);
            
            // While Off, both bars are set to full fill and the bus values are not read.
            if (_keyState == IgnitionState.Off)
            {
                _descriptor.WaterTemperatureBar.fillAmount = 1;
                _descriptor.FuelBar.fillAmount = 1;
                return;
            }
            
            // Values written while the key was Off were ignored by the bar handlers, so the
            // current ones are read back here.
            ChangeFuelBar(databus.Read(DataBusKey.FillRate));
            ChangeTemperatureBar(databus.Read(DataBusKey.MotorWTem));

        }
        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, HandleIgnition);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorWTem, ChangeTemperatureBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, ChangeFuelBar);
        }

        private void ChangeTemperatureBar(DataBusObject obj)
        {
            if (_keyState == IgnitionState.Off)
            {
                return;
            }
            if (obj.Value != null)
            {
                float value = (float)obj.Value;
                // The bar shows the complement of the temperature fraction, e.g. 90 against a
                // MaxWaterTemperature of 120 gives 0.75 and a fill of 0.25.
                float percent = value / _descriptor.MaxWaterTemperature;

                _descriptor.WaterTemperatureBar.fillAmount = 1 - percent;
                // The icon turns WarningColor only strictly above WaterWarningTemperature and is
                // white otherwise.
                var color = value > _descriptor.WaterWarningTemperature ? WarningColor : UnityEngine.Color.white;
                _descriptor.WaterIcon.color = color;
            }
        }

        private void ChangeFuelBar(DataBusObject obj)
        {
            if (_keyState == IgnitionState.Off)
            {
                return;
            }
            if (obj.Value != null)
            {
                var value = (float)obj.Value;

                // Fuel already arrives as a fraction, so the fill is its complement: 0.3 gives
                // 0.7.
                _descriptor.FuelBar.fillAmount = 1 - value;
                
                // The icon warns only strictly below FuelWarningLevel.
                var color = value < _descriptor.FuelWarningLevel ? WarningColor : UnityEngine.Color.white;
                _descriptor.FuelIcon.color = color;
            }
        }
    }
}
