using TellaDor.Services.SceneryService;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>
    /// The scenery's shadows: how far they are drawn outside and inside tunnels.
    /// </summary>
    public class ShadowSetting : ScenerySetting
    {
        public float shadowDistance = 150f;
        public float tunnelShadowDistance = 30f;
    }
}
