/*
 * Public Image fields for the mining truck's light lamps, set in the inspector; ProjectInstaller
 * pairs this descriptor with DPLightsHandler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The mining truck's light lamps.
    /// </summary>
    public class HDES_DP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image CrossLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
