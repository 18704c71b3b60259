/*
 * Shared base for the accelerator, brake and clutch descriptors. It holds a text, a target
 * transform with up and down target rects, a fill image, and four colours: neutral, target, right
 * and wrong.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PedalDescriptor : AbstractHComponentDescriptor
    {
        public Text Text;
        public Transform TargetTransform;
        public RectTransform UpTargetTransform;
        public RectTransform DownTargetTransform;
        public Image FillImage;
        public Color NeutralColor;
        public Color TargetColor;
        public Color RightColor;
        public Color WrongColor;
    }
}
