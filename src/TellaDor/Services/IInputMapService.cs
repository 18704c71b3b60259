namespace TellaDor.Services
{
    /// <summary>
    /// Switches the keyboard and mouse input maps on and off.
    /// </summary>
    public interface IInputMapService
    {
        void SetKeyboardMapEnabled(bool enabled);
        void SetMouseMapEnabled(bool enabled);
    }
}
