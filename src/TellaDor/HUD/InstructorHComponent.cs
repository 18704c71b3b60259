using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// An instructor panel category; a category not available in the exercise is hidden.
    /// </summary>
    public abstract class InstructorHComponent : AbstractHComponent
    {
        protected bool Available = true;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            CheckCategoryAvailability();
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            HUDTools.SetActive(gameObject, Available);
        }

        protected virtual void CheckCategoryAvailability()
        {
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
