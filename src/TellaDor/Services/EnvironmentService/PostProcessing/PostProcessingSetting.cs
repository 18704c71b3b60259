using TellaDor.Services.SceneryService;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    /// <summary>
    /// The scenery's post-processing.
    /// </summary>
    public class PostProcessingSetting : ScenerySetting
    {
    }
}
