namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery's vegetation.
    /// </summary>
    public class VegetationSetting : ScenerySetting
    {
    }
}
