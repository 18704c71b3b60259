using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Holds the references of a piece of a screen; the screen adds the handlers mapped to its type.
    /// </summary>
    public abstract class AbstractHComponentDescriptor : MonoBehaviour, IHComponentDescriptor
    {
        /// <summary>
        /// A gauge needle: its pivot turns from MinValueRotation at MinValue to MaxValueRotation at
        /// MaxValue, at Velocity (0 for the handler's own).
        /// </summary>
        [System.Serializable]
        public class Needle
        {
            public Transform Pivot;
            public float Velocity;
            public float MinValue;
            public float MaxValue;
            public float MinValueRotation;
            public float MaxValueRotation;
        }

        /// <summary>
        /// A bar of segments: segment i lights from MinValue + (MaxValue - MinValue) / count * i.
        /// </summary>
        [System.Serializable]
        public class Bar
        {
            public float MinValue;
            public float MaxValue;
            public UnityEngine.UI.Image[] BarComponents;
        }

        /// <summary>
        /// A numeric readout with its units.
        /// </summary>
        [System.Serializable]
        public class UnitsDisplay
        {
            public TMPro.TextMeshProUGUI ValueText;
        }

        /// <summary>
        /// A gear readout on a text, with the arrows of the short and long half of a split gearbox.
        /// </summary>
        [System.Serializable]
        public class LedGearText
        {
            public UnityEngine.UI.Text Gear;
            public UnityEngine.UI.Image ShortGearArrow;
            public UnityEngine.UI.Image LongGearArrow;
        }

        /// <summary>
        /// A gear readout with the arrows of the short and long half of a split gearbox.
        /// </summary>
        [System.Serializable]
        public class LedGearTMPText
        {
            public TMPro.TMP_Text Gear;
            public UnityEngine.UI.Image ShortGearArrow;
            public UnityEngine.UI.Image LongGearArrow;
        }

        /// <summary>
        /// A drum counter of four digits: one lamp per figure 0 to 9 for each digit, and the drums
        /// of the last three that roll as the value grows.
        /// </summary>
        [System.Serializable]
        public class LedBikeKilometer
        {
            public RectTransform UnitSlider;
            public RectTransform TenSlider;
            public RectTransform HundredSlider;
            public UnityEngine.UI.Image[] NumbersUnit;
            public UnityEngine.UI.Image[] NumbersTen;
            public UnityEngine.UI.Image[] NumbersHundred;
            public UnityEngine.UI.Image[] NumbersUnitThousand;
        }

        /// <summary>
        /// A drum counter of six digits.
        /// </summary>
        [System.Serializable]
        public class LedExtendedBikeKilometer : LedBikeKilometer
        {
            public UnityEngine.UI.Image[] NumbersTenThousand;
            public UnityEngine.UI.Image[] NumbersHundredThousand;
        }

        /// <summary>
        /// A percent on digits: one text per value (0 to 9) of the units, tens and hundreds.
        /// </summary>
        [System.Serializable]
        public class Percent
        {
            public UnityEngine.UI.Text[] NumbersUnit;
            public UnityEngine.UI.Text[] NumbersTen;
            public UnityEngine.UI.Text[] NumbersHundred;
        }

        /// <summary>
        /// Tons on digits: one text per value (0 to 9) of the units, tens, hundreds and thousands.
        /// </summary>
        [System.Serializable]
        public class TonsCargo : Percent
        {
            public UnityEngine.UI.Text[] NumbersUnitThousand;
        }

        /// <summary>
        /// The images that show one vehicle type; a value, its images null until set.
        /// </summary>
        [System.Serializable]
        public struct VehicleGroup
        {
            public UnityEngine.UI.Image vehicleImage;
            public UnityEngine.UI.Image FrontWheel;
            public UnityEngine.UI.Image Ramp;
            public UnityEngine.UI.Image[] vehicleDoors;
        }
    }
}
