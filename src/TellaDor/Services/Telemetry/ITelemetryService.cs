namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The vehicle's telemetry values by id.
    /// </summary>
    public interface ITelemetryService : ISceneService
    {
        float GetValue(TelemetryId id);

        bool ContainsId(TelemetryId id);

        bool ExistsTelemetryInfo();
    }
}
