/*
 * Draws the gauge bars on an indicators panel. Fuel and retarder bars come from bus values, while
 * the water, converter-oil, hydraulic-oil and retarder-oil temperature bars are drawn from fixed
 * numbers. The water temperature number rises to 150 during an overheating breakdown and returns
 * to 75 when it clears. Initialization hides every bar after the base setup has run.
 */
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class DPIndicatorsHandler : MSPIndicatorsHandler
    {
        /// <summary>
        /// Value shown on the water temperature bar: 75 normally and 150 while an overheating
        /// breakdown is active.
        /// </summary>
        private float fakeWaterTemperature = 75f;

        public HDES_DP_Indicators _descIndicators;

        
        /// <summary>
        /// Bars are hidden only after base initialization, because the descriptor has to be set
        /// first.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_DP_Indicators>();
            base.InitializeComponent(screen, descriptor);
            ForceDisplayIndicators(false);
        }

        #region MethodsOverride

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.SubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarderBar);
            // On-write, so each breakdown publication redraws the water bar even when the value is
            // unchanged.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarderBar);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }
        
        protected override void DisplayIndications(bool state)
        {           
          // Both bus-backed bars fall back to zero when their key has never been written.
          DrawFuelBar(new DataBusObject(DataBusKey.FillRate, GetValue(DataBusKey.FillRate,0.0f)));
          DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
          DrawConverterOilTemperatureBarFakeValues(75);
          DrawHydraulicOilTemperatureBarFakeValues(75);
          DrawRetarderBar(new DataBusObject(DataBusKey.Retarder, GetValue(DataBusKey.Retarder, 0)));
          DrawRetarderTemperatureBarFakeValues(75);
        }
        
        protected override void ForceDisplayIndicators(bool state)
        {
            EnableBar(_descIndicators.FuelBar.BarComponents, state);
            EnableBar(_descIndicators.WaterTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.ConverterOilTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.HydraulicOilTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.Retarder.BarComponents, state);
            EnableBar(_descIndicators.RetarderOilTemperature.BarComponents, state);
            SetActive(_descIndicators.RetarderIcon, state);
        }

        #endregion
       
        #region Private
       
        private void DrawFuelBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.FuelBar);
        }

        private void DrawWaterTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.WaterTemperatureBar);
        }

        private void DrawConverterOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.ConverterOilTemperatureBar);
        }        

        private void DrawHydraulicOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.HydraulicOilTemperatureBar);
        }
        
        /// <summary>
        /// Draws only when the inherited key state is not -1 and no initial animation runs. Segment
        /// i turns on when value - 1 reaches min + i × (max - min) / count. Example: MinValue 0,
        /// MaxValue 100, five segments gives thresholds 0, 20, 40, 60, 80. A value of 41 then
        /// lights segments 0–2, because 40 is at least 40, and the icon shows because 41 is at
        /// least 20.
        /// </summary>
        private void DrawRetarderBar(DataBusObject dataBusObject)
        {
            if (_keyState != -1 && !_isInitialAnimation)
            {
                var retarderValue = (int) dataBusObject.Value;
                var minValue = _descIndicators.Retarder.MinValue;
                var maxValue = _descIndicators.Retarder.MaxValue;

                for (int i = 0; i < _descIndicators.Retarder.BarComponents.Length; i++)
                {
                    var value = (((maxValue - minValue) / _descIndicators.Retarder.BarComponents.Length) * i) + minValue;
                    SetActive(_descIndicators.Retarder.BarComponents[i], (retarderValue - 1) >= value);                  
                    // The icon test does not depend on i, so every pass sets the same result.
                    SetActive(_descIndicators.RetarderIcon, retarderValue >= (((maxValue - minValue) / _descIndicators.Retarder.BarComponents.Length) + minValue));
                }
            }            
        }

        private void DrawRetarderTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.RetarderOilTemperature);
        }

        private void DrawWaterTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.WaterTemperatureBar);
        }

        private void DrawConverterOilTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.ConverterOilTemperatureBar);
        }

        private void DrawHydraulicOilTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.HydraulicOilTemperatureBar);
        }

        private void DrawRetarderTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.RetarderOilTemperature);
        }
        /// <summary>
        /// Every breakdown write redraws the water bar, even when the breakdown is not about
        /// overheating.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown)
            {
                var isBrokenDown = ((Breakdown)dataBusObject.Value).IsBrokenDown;
                
                if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    if (isBrokenDown)
                        fakeWaterTemperature = 150;

                    if (!isBrokenDown)
                        fakeWaterTemperature = 75;
                }           
                DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            }
        }
        
        #endregion
    }
}
