/*
 * Builds the collision detector shared by forklift, loader, dumper, backhoe loader and excavator.
 * The base build makes the GameObject with its detector, the Collision id and the Security
 * category. The tag list is then set empty, with no tag-to-id pairs, unlike the cone entry in
 * CollisionPrefab.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// A collision of a machine's AGX body: its detector's prefab.
/// </summary>
[ResourceAsset("Infractions/Forklift/Collision")]
[ResourceAsset("Infractions/Loader/Collision")]
[ResourceAsset("Infractions/Dumper/Collision")]
[ResourceAsset("Infractions/BackhoeLoader/Collision")]
[ResourceAsset("Infractions/Excavator/Collision")]
public class AlgoryxCollisionPrefab : InfractionPrefab<AlgoryxCollisionInfraction>
{
    public AlgoryxCollisionPrefab() : base(InfractionId.Collision, Category.Security)
    {
    }

    public override Object Build()
    {
        var gameObject = (GameObject)base.Build();
        gameObject.GetComponent<AlgoryxCollisionInfraction>().TagsToCheck = new List<AlgoryxCollisionInfraction.TagInfractionId>();
        return gameObject;
    }
}
