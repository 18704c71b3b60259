using TellaDor.Services.SceneryService;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    /// <summary>
    /// The scenery's shadows.
    /// </summary>
    public class ShadowSetting : ScenerySetting
    {
    }
}
