using UnityEngine;
using TellaDor.Services.Infraction;

/// <summary>
/// A machine's hard acceleration or braking: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/AggresiveDrivingAGX")]
public class AggresiveDrivingAGXPrefab : InfractionPrefab<AggresiveDrivingAGXInfraction>
{
    public AggresiveDrivingAGXPrefab() : base(InfractionId.AggresiveDrivingAGX, Category.Security)
    {
    }
}
