namespace TellaDor.Services
{
    /// <summary>
    /// Error codes a scene service reports when it fails to start.
    /// </summary>
    public enum ErrorServiceCode
    {
        ServiceInstancedTwice = 1,
        FailedInSetup = 2,
        StasticsSubscriptionFailed = 3
    }

    /// <summary>
    /// Severity passed as the group code of a service failure.
    /// </summary>
    public static class SEVERITY
    {
        public const int INFO = 0;
        public const int ERROR = 2;
    }
}
