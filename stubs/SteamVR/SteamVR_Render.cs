// Stand-in for SteamVR: the renderer singleton and the tracking space it renders in.
namespace Valve.VR
{
    public enum ETrackingUniverseOrigin
    {
        TrackingUniverseSeated = 0,
        TrackingUniverseStanding = 1
    }

    public class SteamVR_Render
    {
        public static SteamVR_Render instance { get; } = new SteamVR_Render();

        public ETrackingUniverseOrigin trackingSpace { get; set; } = ETrackingUniverseOrigin.TrackingUniverseStanding;
    }
}
