/*
 * Instructor readouts: main and small gear displays, a speed display and the handbrake image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_InstructorPanel : AbstractHComponentDescriptor
    {
        public LedGearTMPText gears;
        public LedGearTMPText littleGear;
        public UnitsDisplay velocity;
        public Image handBrake;
    }
}
