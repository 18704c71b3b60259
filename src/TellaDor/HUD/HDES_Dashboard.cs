using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// A dial gauge: its needle, the label and separator templates its scale is made from, the
    /// target arc and its lower mark, and the scale's colours by day and by night.
    /// </summary>
    public class HDES_Dashboard : AbstractHComponentDescriptor
    {
        public bool _hasTarget;
        public Transform TargetTransform;
        public Transform TargetDownTransform;
        public Transform _needleTransform;
        public Transform _valueLabelTemplateTransform;
        public Transform _separatorsTemplateTransform;
        public Color _labelColorDay = Color.white;
        public Color _labelColorNight = Color.white;
    }
}
