using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The bulldozer's front and back work-light lamps.
    /// </summary>
    public class HDES_BDZP_Lights : AbstractHComponentDescriptor
    {
        public Image FrontLights;
        public Image BackLights;
    }
}
