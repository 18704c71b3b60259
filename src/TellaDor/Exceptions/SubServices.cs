namespace TellaDor.Exceptions
{
    /// <summary>
    /// The steps of a service an error happens in.
    /// </summary>
    public static class SubServices
    {
        public const int Initialization = 1;
        public const int Exercise = 2;
        public const int Camera = 3;
    }
}
