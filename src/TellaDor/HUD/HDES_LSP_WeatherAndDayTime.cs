using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The lift's weather and daytime icons, one sprite per weather and per daytime in their enums' order.
    /// </summary>
    public class HDES_LSP_WeatherAndDayTime : AbstractHComponentDescriptor
    {
        public Image CurrentWeatherImage;
        public Image CurrentDayTimeImage;
        public Sprite[] WeatherImages;
        public Sprite[] DayTimeImages;
    }
}
