namespace TellaDor.HUD
{
    /// <summary>
    /// The signal a dialog button sends; its name is the signal text.
    /// </summary>
    public enum DIALOG_SIGNAL
    {
        ACCEPT,
        CANCEL
    }
}
