using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The mining truck's bar gauges (fuel, temperatures, retarder) and its retarder icon.
    /// </summary>
    public class HDES_DP_Indicators : AbstractHComponentDescriptor
    {
        public Bar FuelBar;
        public Bar WaterTemperatureBar;
        public Bar ConverterOilTemperatureBar;
        public Bar HydraulicOilTemperatureBar;
        public Bar Retarder;
        public Bar RetarderOilTemperature;
        public Image RetarderIcon;
    }
}
