namespace TellaDor.Configuration.UIConstants
{
    /// <summary>
    /// The buttons a popup shows.
    /// </summary>
    public enum PopUpButtons
    {
        Aceptar = 1
    }
}
