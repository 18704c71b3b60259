using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// The infractions the excavator is checked for.
/// </summary>
[ResourceAsset("Vehicles/ExcavatorInfractionFilter")]
public class ExcavatorInfractionFilter : MachineInfractionFilter
{
    public ExcavatorInfractionFilter() : base(InfractionId.Collision, InfractionId.ForbiddenEntry)
    {
    }
}
