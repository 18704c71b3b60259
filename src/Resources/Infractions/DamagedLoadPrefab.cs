using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// A load the forklift damages on its forks: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/Forklift/DamagedLoad")]
public class DamagedLoadPrefab : InfractionPrefab<DamagedLoadInfraction>
{
    public DamagedLoadPrefab() : base(InfractionId.DamagedLoad, Category.Security)
    {
    }
}
