namespace TellaDor.Services.Telemetry
{
    public class GlobalTelemetryService : IGlobalTelemetryService
    {
        public ITelemetryService TelemetryService { get; private set; }

        /// <summary>
        /// The HUD data of the vehicle whose telemetry the instructor's panel shows.
        /// </summary>
        public TellaDor.HUD.HUDVehicleData VehicleInfo { get; set; }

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
