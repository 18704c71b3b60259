namespace TellaDor.HUD
{
    /// <summary>
    /// The free practice menu: its accept control is the screen's first selection, which the
    /// screen selects again when it comes back to the front.
    /// </summary>
    public class HCOM_FreePracticeMenu : AbstractHComponent
    {
        private HDES_FreePracticeMenu _descriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_FreePracticeMenu)descriptor;
        }

        public override void ShowComponent(object screenData)
        {
            ((IScreenHasSelectableObject)_screen).firstSelectableObject = _descriptor.AcceptButton.gameObject;
        }
    }
}
