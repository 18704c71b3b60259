using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The bike's rpm needle.
    /// </summary>
    public class HDES_BP_RPM : AbstractHComponentDescriptor
    {
        public Needle RPMNeedle;
    }
}
