namespace TellaDor.HUD
{
    /// <summary>
    /// The in-game screens to spawn, combined as bits.
    /// </summary>
    public enum ScreensFlags
    {
        IngameScreen3D = 1,
        IngameScreenVR = 2
    }
}
