/*
 * Builds the forklift's infraction filter through MachineInfractionFilter. The filter lists seven
 * infraction ids, from Collision to AggresiveDrivingAGX, and any other infraction is not among
 * them.
 */
using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// The infractions the forklift is checked for.
/// </summary>
[ResourceAsset("Vehicles/ForkliftInfractionFilter")]
public class ForkliftInfractionFilter : MachineInfractionFilter
{
    public ForkliftInfractionFilter() : base(InfractionId.Collision, InfractionId.ForbiddenEntry, InfractionId.DamagedLoad, InfractionId.ClimbRampBackwards, InfractionId.DownRampForwards, InfractionId.DriveWithLifterShifted, InfractionId.AggresiveDrivingAGX)
    {
    }
}
