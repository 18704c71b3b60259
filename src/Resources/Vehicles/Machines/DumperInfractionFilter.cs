using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// The infractions the dumper is checked for.
/// </summary>
[ResourceAsset("Vehicles/DumperInfractionFilter")]
public class DumperInfractionFilter : MachineInfractionFilter
{
    public DumperInfractionFilter() : base(InfractionId.Collision, InfractionId.ForbiddenEntry, InfractionId.DamagedLoad, InfractionId.AggresiveDrivingAGX)
    {
    }
}
