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
    }
}
