/*
 * Navigation indicator references: an overlay canvas, the arrow sprite's rect, a distance text, a
 * background image and an angle offset.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_NavigationSystem : AbstractHComponentDescriptor
    {
        public RectTransform overlayCanvas;
        public RectTransform arrowSpriteRectTransform;
        public Text distanceText;
        public Image Background;

        public float AngleOffset;
    }
}
