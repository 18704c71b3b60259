/*
 * Thin wrapper over Unity XR for checking whether a headset is present and recentering tracking.
 */
using UnityEngine.XR;

namespace NorvoVia
{
    public static class VrUtility
    {
        public static bool isPresent
        {
            get { return XRDevice.isPresent; }
        }

        public static void Recenter()
        {
            InputTracking.Recenter();
        }
    }
}
