using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The lift's water temperature and fuel bars with their icons, warning levels and labels.
    /// </summary>
    public class HDES_LSP_WaterHeatAndFuel : AbstractHComponentDescriptor
    {
        public Image WaterTemperatureBar;
        public Image WaterIcon;
        public float MaxWaterTemperature;
        public float WaterWarningTemperature;
        public Image FuelBar;
        public Image FuelIcon;
        public float FuelWarningLevel;
        public Image[] LabelImages;
    }
}
