namespace TellaDor.Services
{
    /// <summary>
    /// The editor's registry of the program's settings.
    /// </summary>
    public class RegistryService : IRegistryService
    {
    }
}
