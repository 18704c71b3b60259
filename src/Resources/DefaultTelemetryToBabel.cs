using System.Collections.Generic;
using TellaDor.Services.Telemetry;
using UnityEngine;

/// <summary>
/// The telemetry sent to the cockpit of a vehicle that names none: no ids.
/// </summary>
[ResourceAsset("DefaultTelemetryToBabel")]
public class DefaultTelemetryToBabel : IResourceBuilder
{
    public Object Build()
    {
        var telemetryToBabel = ScriptableObject.CreateInstance<TelemetryToBabel>();
        telemetryToBabel.idsToSend = new List<int>();
        return telemetryToBabel;
    }
}
