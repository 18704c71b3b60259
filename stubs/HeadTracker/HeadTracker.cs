// Stand-in for the head tracker device: connected only when the host or a test says so.
namespace HeadTracker
{
    public static class HeadTrackerDevice
    {
        static HeadTrackerDevice()
        {
            UnityEngine.EngineLoop.Resetting += () => Connected = false;
        }

        public static bool Connected;
    }
}
