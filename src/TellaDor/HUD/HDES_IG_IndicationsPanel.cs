/*
 * Indication panel: an image, a text and the canvas group for the indication body.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_IndicationsPanel : AbstractHComponentDescriptor
    {
        public Image indicationImage;
        public Text indicationText;
        public CanvasGroup indicationBody;
    }
}
