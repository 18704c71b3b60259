/*
 * Parking sensor panel: left and right sensor images, a TextMeshPro label, and canvas groups for
 * the body, the header and the whole panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_ParkingSensorPanel : AbstractHComponentDescriptor
    {
        public Image LeftSensorImage;
        public Image RightSensorImage;
        public TMP_Text ParkingSensorText;
        public CanvasGroup ParkingSensorBody;
        public CanvasGroup ParkingSensorHeader;
        public CanvasGroup ParkingSensorPanel;
    }
}
