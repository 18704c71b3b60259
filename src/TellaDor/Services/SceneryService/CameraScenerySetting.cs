namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery's camera setting.
    /// </summary>
    public class CameraScenerySetting : ScenerySetting
    {
    }
}
