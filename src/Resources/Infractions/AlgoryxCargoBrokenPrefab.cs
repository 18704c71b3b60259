/*
 * Builds the damaged-load detector used by loaders and dumpers. The shared base build makes the
 * GameObject with its detector, the DamagedLoad id and the Security category, and this build then
 * gives the detector an empty tag list.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// A cargo a machine breaks: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/Loader/DamagedLoad")]
[ResourceAsset("Infractions/Dumper/DamagedLoad")]
public class AlgoryxCargoBrokenPrefab : InfractionPrefab<AlgoryxCargoBrokenInfraction>
{
    public AlgoryxCargoBrokenPrefab() : base(InfractionId.DamagedLoad, Category.Security)
    {
    }

    public override Object Build()
    {
        var gameObject = (GameObject)base.Build();
        gameObject.GetComponent<AlgoryxCargoBrokenInfraction>().TagsToCheck = new List<AlgoryxCargoBrokenInfraction.TagInfractionId>();
        return gameObject;
    }
}
