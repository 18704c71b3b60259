namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// Keeps the scene's telemetry service while it runs.
    /// </summary>
    public interface IGlobalTelemetryService
    {
        void SubscribeTelemetryService(ITelemetryService telemetryService);

        void UnsubscribeTelemetryService();

        /// <summary>
        /// The HUD data of the vehicle whose telemetry is shown, or null while none is known.
        /// </summary>
        TellaDor.HUD.HUDVehicleData VehicleInfo { get; }
    }
}
