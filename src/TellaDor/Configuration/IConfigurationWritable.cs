namespace TellaDor.Configuration
{
    /// <summary>
    /// Takes the settings a writer chose, in place of the configuration's own.
    /// </summary>
    public interface IConfigurationWritable
    {
        void Write(TellaDor.Services.SceneryService.IConfigurationSettingsWritter writer, TellaDor.Services.SceneryService.IConfigurationSettings settings);
    }
}
