namespace TellaDor.Services
{
    /// <summary>
    /// Switches the input maps of the players on and off: the keyboard and mouse maps, a category
    /// of maps, and the keyboard layout.
    /// </summary>
    public interface IInputMapService
    {
        void SetKeyboardMapEnabled(bool enabled);
        void SetMouseMapEnabled(bool enabled);

        bool IsPlayerEnabled(string playerName);

        /// <summary>
        /// The playing players' keyboard maps of that layout on, those of the others off.
        /// </summary>
        void SetLayoutEnabled(string layoutName);

        void SetMapEnabled(string categoryName, bool enabled);
    }
}
