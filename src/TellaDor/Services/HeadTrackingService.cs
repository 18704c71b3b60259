using HeadTracker;

namespace TellaDor.Services
{
    /// <summary>
    /// Ready while a head tracker is connected.
    /// </summary>
    public class HeadTrackingService : IHeadTrackingService
    {
        public bool IsServiceReady => HeadTrackerDevice.Connected;
    }
}
