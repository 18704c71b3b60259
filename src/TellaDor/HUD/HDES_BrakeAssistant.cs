using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Single indicator image for the brake assistant and its colour in each mode.
    /// </summary>
    public class HDES_BrakeAssistant : AbstractHComponentDescriptor
    {
        public Image BrakeAssistant;
        public Color GreenColor;
        public Color YellowColor;
        public Color OrangeColor;
        public Color RedColor;
        public Color DefaultColor;
    }
}
