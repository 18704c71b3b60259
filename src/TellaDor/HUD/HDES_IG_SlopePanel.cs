/*
 * Holds the slope object and the slope sign object for the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_SlopePanel : AbstractHComponentDescriptor
    {
        public GameObject INFSlope;
        public GameObject SlopeSign;
    }
}
