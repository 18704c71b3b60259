namespace TellaDor.Services.Utils.Extensions
{
    /// <summary>
    /// Extension methods for the services.
    /// </summary>
    public static class ServiceExtensions
    {
    }
}
