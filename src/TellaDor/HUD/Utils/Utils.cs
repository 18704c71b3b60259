namespace TellaDor.HUD.Utils
{
    /// <summary>
    /// The HUD's helpers, which the panels import under this name.
    /// </summary>
    public static class Utils
    {
    }
}
