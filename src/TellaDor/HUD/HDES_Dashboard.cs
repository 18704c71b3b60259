using UnityEngine;
using UnityEngine.UI;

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

    public class HDES_Speedometer : HDES_Dashboard
    {
    }

    /// <summary>
    /// A tachometer: its units text and, when it has them, the green, orange and red band arcs.
    /// </summary>
    public class HDES_Tachometer : HDES_Dashboard
    {
        public Text _unitsText;
        public bool _hasCircles;
        public Transform _circleGTransform;
        public Transform _circleOTransform;
        public Transform _circleRTransform;
    }
}
