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

        protected object _screenData;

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
            _screenData = screenData;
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
}
