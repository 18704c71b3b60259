using UnityEngine;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The telemetry a vehicle type records.
    /// </summary>
    public class TelemetryFilter : ScriptableObject
    {
    }
}
