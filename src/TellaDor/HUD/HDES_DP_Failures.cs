/*
 * Public Image fields for the mining truck's failure lamps, set in the Unity inspector;
 * ProjectInstaller pairs this descriptor with DPFailuresHandler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The mining truck's failure lamps.
    /// </summary>
    public class HDES_DP_Failures : AbstractHComponentDescriptor
    {
        public Image Caution;
        public Image EngineFailure;
        public Image EngineOilPressureWarning;
        public Image Battery;
        public Image AirPressureWarning;
        public Image WaterOverheating;
        public Image TransmissionFailure;
        public Image TransmissionOilFilterFailure;
        public Image TipperPositionFailure;
    }
}
