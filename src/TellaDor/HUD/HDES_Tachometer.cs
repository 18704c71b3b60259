using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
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
