using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The bike's beam and blinker lamps and the day and night faces of its fuel gauge.
    /// </summary>
    public class HDES_BP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image LeftBlinker;
        public Image RightBlinker;
        public Image DayFuelNeedle;
        public Image NightFuelNeedle;
    }
}
