using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// The infractions the wheel loader is checked for.
/// </summary>
[ResourceAsset("Vehicles/LoaderInfractionFilter")]
public class LoaderInfractionFilter : MachineInfractionFilter
{
    public LoaderInfractionFilter() : base(InfractionId.Collision, InfractionId.ForbiddenEntry, InfractionId.DamagedLoad, InfractionId.AggresiveDrivingAGX)
    {
    }
}
