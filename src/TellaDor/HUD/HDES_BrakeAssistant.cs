using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Single indicator image for the brake assistant.
    /// </summary>
    public class HDES_BrakeAssistant : AbstractHComponentDescriptor
    {
        public Image BrakeAssistant;
    }
}
