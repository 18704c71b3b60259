using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The truck's gear readouts: the main gear, the small one for the automatic's or the preselected gear, and the gearbox mode letter.
    /// </summary>
    public class HDES_TP_Gear : AbstractHComponentDescriptor
    {
        public LedGearText BigGears;
        public LedGearText LittleGears;
        public Text Mode;
    }
}
