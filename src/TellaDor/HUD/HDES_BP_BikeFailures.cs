using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The bike's failure lamps, its neutral lamp and its gear readout.
    /// </summary>
    public class HDES_BP_BikeFailures : AbstractHComponentDescriptor
    {
        public Image MotorFailure;
        public Image FuelFailure;
        public Image Neutral;
        public Text GearsText;
    }
}
