namespace TellaDor.Services
{
    /// <summary>
    /// Buttons read by the name of their input action.
    /// </summary>
    public enum ButtonKey
    {
        RightMouseButton
    }
}
