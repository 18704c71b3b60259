/*
 * Observer readouts: main and small gear displays, speed and rpm displays, and a retarder text
 * with its canvas group.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_ObserverPanel : AbstractHComponentDescriptor
    {
        public LedGearText gears;
        public LedGearText littleGear;
        public UnitsDisplay velocity;
        public UnitsDisplay rpm;
        public Text RetarderText;
        public CanvasGroup RetarderCanvas;
    }
}
