/*
 * Control panel references: day and night backgrounds in full and basic variants, plus separate
 * bus and truck central panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ControlPanel : AbstractHComponentDescriptor
    {
        public Image DayFullBackground;
        public Image NightFullBackground;
        public Image DayBasicBackground;
        public Image NightBasicBackground;
        public Image CentralPanelBus;
        public Image CentralPanelTruck;
    }
}
