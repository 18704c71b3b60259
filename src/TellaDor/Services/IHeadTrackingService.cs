namespace TellaDor.Services
{
    /// <summary>
    /// The head tracker that moves the driver's view with the student's head.
    /// </summary>
    public interface IHeadTrackingService
    {
        bool IsServiceReady { get; }
    }
}
