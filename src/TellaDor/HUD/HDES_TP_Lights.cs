using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The lamps of a lights panel; fog, hazard and lights-failure lamps are optional.
    /// </summary>
    public class HDES_TP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image PositionLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
        public Image lightsFailure;
    }
}
