// Stand-in for UnityEngine: the XR device, present only when the host or a test says a headset is connected.
namespace UnityEngine.XR
{
    public static class XRDevice
    {
        static XRDevice()
        {
            EngineLoop.Resetting += () => isPresent = false;
        }

        public static bool isPresent { get; set; }
    }
}
