using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// A loaded forklift going down a ramp in reverse: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/ClimbRampBackwards")]
public class ClimbRampBackwardsPrefab : InfractionPrefab<ClimbRampBackwardsInfraction>
{
    public ClimbRampBackwardsPrefab() : base(InfractionId.ClimbRampBackwards, Category.Security)
    {
    }
}
