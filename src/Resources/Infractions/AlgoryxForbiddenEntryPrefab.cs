using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// A machine's entry through a gate from its outside: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/ForbiddenEntry")]
public class AlgoryxForbiddenEntryPrefab : InfractionPrefab<AlgoryxForbiddenEntry>
{
    public AlgoryxForbiddenEntryPrefab() : base(InfractionId.ForbiddenEntry, Category.Security)
    {
    }

    public override Object Build()
    {
        var gameObject = (GameObject)base.Build();
        gameObject.GetComponent<AlgoryxForbiddenEntry>().TagsToCheck = new List<AlgoryxForbiddenEntry.TagInfractionId>();
        return gameObject;
    }
}
