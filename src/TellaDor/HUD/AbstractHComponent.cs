using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the HUD components: the handlers a screen builds for its descriptors, and the
    /// widgets placed in prefabs.
    /// </summary>
    public abstract class AbstractHComponent : MonoBehaviour, IHComponent
    {
        [Inject] protected IGUIService _guiService;
        [Inject] protected ILocalizationService _localization;

        protected IHScreen _screen;

        /// <summary>
        /// The descriptor the component was initialized with.
        /// </summary>
        protected IHComponentDescriptor ComponentDescriptor { get; private set; }

        protected ILocalizationService Localization
        {
            get { return _localization; }
        }

        public virtual void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _screen = screen;
            ComponentDescriptor = descriptor;
        }

        public virtual void ShowComponent(object screenData)
        {
        }

        public virtual void ShowComponent()
        {
            HUDTools.SetActive(gameObject, true);
        }

        public virtual void HideComponent()
        {
            HUDTools.SetActive(gameObject, false);
        }

        /// <summary>
        /// Shows a choice as selected or not without sending it.
        /// </summary>
        protected void ToggleVisualActivation(Selectable selectable, bool active)
        {
            Toggle toggle = selectable as Toggle;
            if (toggle != null)
            {
                toggle.isOn = active;
            }
        }
    }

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
            public UnityEngine.UI.Text ValueText;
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
        /// The images that show one vehicle type.
        /// </summary>
        [System.Serializable]
        public class VehicleGroup
        {
            public UnityEngine.UI.Image vehicleImage;
            public UnityEngine.UI.Image FrontWheel;
            public UnityEngine.UI.Image Ramp;
            public UnityEngine.UI.Image[] vehicleDoors;
        }
    }

    /// <summary>
    /// A component that shows the messages its screen receives; a plain text becomes an indication.
    /// </summary>
    public abstract class AbstractHComponentWithMessagingSupport : AbstractHComponent
    {
        protected Color iconColor;

        public virtual void ShowMessage()
        {
            ShowMessage(string.Empty);
        }

        public virtual void ShowMessage(string message)
        {
            ShowMessage(new IndicationMessageData(message, string.Empty));
        }

        public virtual void ShowMessage(IHUDMessage message)
        {
        }

        public virtual void HideMessage()
        {
        }

        public virtual void HideMessage(IHUDMessage message)
        {
            HideMessage();
        }
    }

    /// <summary>
    /// A component that takes data from the code that fills it.
    /// </summary>
    public abstract class HWidget : AbstractHComponent
    {
        protected string logTag
        {
            get { return "[" + GetType().Name + "] "; }
        }

        /// <summary>
        /// The component that created the widget and fills it.
        /// </summary>
        public virtual AbstractHComponent ParentComponent { get; set; }

        public abstract void ApplyData(object data);

        public abstract void RefreshData(object data);
    }
}
