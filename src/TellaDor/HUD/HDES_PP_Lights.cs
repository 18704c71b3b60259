/*
 * Public Image fields for the pickup's light lamps, set in the inspector; ProjectInstaller pairs
 * this descriptor with PPLightsHandler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The pickup's light lamps.
    /// </summary>
    public class HDES_PP_Lights : AbstractHComponentDescriptor
    {
        public Image PositionLights;
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
