namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Who writes settings into the configuration.
    /// </summary>
    public interface IConfigurationSettingsWritter
    {
        void Write(IConfigurationSettings configurationSettings);
    }
}
