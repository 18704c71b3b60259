namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// Keeps the scene's telemetry service while it runs.
    /// </summary>
    public interface IGlobalTelemetryService
    {
        void SubscribeTelemetryService(ITelemetryService telemetryService);

        void UnsubscribeTelemetryService();
    }
}
