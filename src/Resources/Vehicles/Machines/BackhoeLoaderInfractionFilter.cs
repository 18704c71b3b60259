using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// The infractions the backhoe loader is checked for.
/// </summary>
[ResourceAsset("Vehicles/BackhoeLoaderInfractionFilter")]
public class BackhoeLoaderInfractionFilter : MachineInfractionFilter
{
    public BackhoeLoaderInfractionFilter() : base(InfractionId.Collision, InfractionId.ForbiddenEntry, InfractionId.AggresiveDrivingAGX)
    {
    }
}
