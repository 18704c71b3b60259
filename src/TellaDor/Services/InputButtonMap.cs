namespace TellaDor.Services
{
    /// <summary>
    /// Input action ids that the program reads by number.
    /// </summary>
    public static class InputButtonMap
    {
        public const int Belt = 32;
    }
}
