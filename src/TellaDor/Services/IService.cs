/*
 * Common service contract: a name, a ready flag, and events for ready and for failed
 * initialization.
 */
namespace TellaDor.Services
{
    public interface IService
    {
        string ServiceName { get; }

        bool IsServiceReady { get; }

        event ServiceReady OnServiceReady;

        event ServiceInitializationFailed OnServiceFailed;
    }
}
