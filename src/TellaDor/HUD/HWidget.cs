namespace TellaDor.HUD
{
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
