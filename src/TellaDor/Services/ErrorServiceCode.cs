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
}
