namespace TellaDor.Exceptions
{
    /// <summary>
    /// The parts of the program an error comes from.
    /// </summary>
    public static class SMKErrorCategory
    {
        public const int Core = 1;
        public const int Services = 2;
    }
}
