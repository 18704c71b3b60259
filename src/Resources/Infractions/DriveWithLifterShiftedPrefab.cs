using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// Driving with the forks shifted forward: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/DriveWithLifterShifted")]
public class DriveWithLifterShiftedPrefab : InfractionPrefab<DriveWithLifterShifted>
{
    public DriveWithLifterShiftedPrefab() : base(InfractionId.DriveWithLifterShifted, Category.Security)
    {
    }
}
