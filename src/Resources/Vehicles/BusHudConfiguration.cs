using TellaDor.HUD;
using UnityEngine;

/// <summary>
/// The bus is adapted for handicapped passengers.
/// </summary>
[ResourceAsset("Vehicles/BusHudConfiguration")]
public class BusHudConfiguration : IResourceBuilder
{
    public Object Build()
    {
        var configuration = ScriptableObject.CreateInstance<HUDConfigurationParametersData>();
        configuration.IsAdaptedForHandicapped = true;
        return configuration;
    }
}
