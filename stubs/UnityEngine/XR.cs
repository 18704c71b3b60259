// Stand-in for UnityEngine: the XR device, present only when the host or a test says a headset is connected, and the recentring of its tracking.
namespace UnityEngine.XR
{
    public static class XRDevice
    {
        static XRDevice()
        {
            EngineLoop.Resetting += () => isPresent = false;
        }

        public static bool isPresent { get; set; }

        public static TrackingSpaceType trackingSpaceType { get; private set; }

        public static bool SetTrackingSpaceType(TrackingSpaceType type)
        {
            trackingSpaceType = type;
            return isPresent;
        }
    }

    public enum TrackingSpaceType
    {
        Stationary
    }

    public static class InputTracking
    {
        public static int recenterCount { get; private set; }

        public static void Recenter() => recenterCount++;
    }
}
