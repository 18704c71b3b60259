using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The bike's trip and total odometers.
    /// </summary>
    public class HDES_BP_Odometers : AbstractHComponentDescriptor
    {
        public LedBikeKilometer DistanceTraveled;
        public LedExtendedBikeKilometer Odometer;
    }
}
