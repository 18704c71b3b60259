namespace TellaDor.Services
{
    /// <summary>
    /// The ids of the input actions the editor camera reads: the mouse look, the keyboard moves,
    /// the right mouse button and shift.
    /// </summary>
    public static class InputAction
    {
        public const int Horizontal = 385;
        public const int Vertical = 386;
        public const int Horizontal2 = 387;
        public const int Vertical2 = 388;
        public const int RightMouse = 389;
        public const int Shift = 390;
    }
}
