namespace TellaDor.Services
{
    /// <summary>
    /// The ids of the input actions the editor camera reads: the mouse look, the keyboard moves,
    /// the right mouse button and shift.
    /// </summary>
    public static class InputAction
    {
        public const int Horizontal = 370;
        public const int Vertical = 371;
        public const int Horizontal2 = 372;
        public const int Vertical2 = 373;
        public const int RightMouse = 374;
        public const int Shift = 375;
    }
}
