using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// A loaded forklift going down a ramp forwards: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/DownRampForwards")]
public class DownRampForwardsPrefab : InfractionPrefab<DownRampForwardsInfraction>
{
    public DownRampForwardsPrefab() : base(InfractionId.DownRampForwards, Category.Security)
    {
    }
}
