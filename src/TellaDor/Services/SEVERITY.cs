namespace TellaDor.Services
{
    /// <summary>
    /// Severity passed as the group code of a service failure.
    /// </summary>
    public static class SEVERITY
    {
        public const int INFO = 0;
        public const int ERROR = 2;
    }
}
