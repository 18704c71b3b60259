namespace TellaDor.Services.Telemetry
{
    public class GlobalTelemetryService : IGlobalTelemetryService
    {
        public ITelemetryService TelemetryService { get; private set; }

        public void SubscribeTelemetryService(ITelemetryService telemetryService)
        {
            TelemetryService = telemetryService;
        }

        public void UnsubscribeTelemetryService()
        {
            TelemetryService = null;
        }
    }
}
