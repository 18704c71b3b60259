/*
 * Public Image fields for the pickup's indicator lamps, set in the Unity inspector;
 * ProjectInstaller pairs this descriptor with PPIndicatorsHandler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The pickup's brake, aid, belt, breakdown and four-wheel-drive lamps; the wheels lit by the transfer's state.
    /// </summary>
    public class HDES_PP_Indicators : AbstractHComponentDescriptor
    {
        public Image HandBrake;
        public Image ABS;
        public Image ASR;
        public Image ESP;
        public Image ASREngaged;
        public Image ESPEngaged;
        public Image Belt;
        public Image StabilitySensor;
        public Image TirePressure;
        public Image WheelMisalingnment;
        public Image Puncture;
        public Image SuspensionFailure;
        public Image ClutchBroken;
        public Image Differential;
        public Image Block1;
        public Image Block2;
        /// <summary>
        /// One image for each transfer setting, 2H, 4H and 4L.
        /// </summary>
        public Image Transfer2H;
        public Image Transfer4H;
        public Image Transfer4L;
        /// <summary>
        /// The four wheel images, kept apart from the transfer images above.
        /// </summary>
        public Image WheelFL;
        public Image WheelFR;
        public Image WheelBL;
        public Image WheelBR;
    }
}
