namespace TellaDor.Services
{
    /// <summary>
    /// Whether the keyboard and mouse input maps are on: the editor turns them off while a panel
    /// takes the typing and the clicks.
    /// </summary>
    public class InputMapService : IInputMapService
    {
        public bool KeyboardMapEnabled { get; private set; } = true;

        public bool MouseMapEnabled { get; private set; } = true;

        public void SetKeyboardMapEnabled(bool enabled)
        {
            KeyboardMapEnabled = enabled;
        }

        public void SetMouseMapEnabled(bool enabled)
        {
            MouseMapEnabled = enabled;
        }
    }
}
