using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The bike's fuel gauge needle.
    /// </summary>
    public class HDES_BP_Gasoline : AbstractHComponentDescriptor
    {
        public Needle FuelNeedle;
    }
}
