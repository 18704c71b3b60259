/*
 * Builds each infraction detector as a new GameObject. The generic base adds a detector component
 * of type T and stamps it with the id, category and message key given to its constructor.
 * Subclasses call that build first and then add to the result. Overrides cast the result back to
 * GameObject, since base.Build always returns the GameObject it created.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// An infraction detector's prefab: one GameObject with the detector, its id, category and the
/// locution key of its message ("Locution_Infraction_&lt;id&gt;").
/// </summary>
public abstract class InfractionPrefab<T> : IResourceBuilder where T : InfractionMonobehaviour
{
    private readonly InfractionId _id;
    private readonly Category _category;

    protected InfractionPrefab(InfractionId id, Category category)
    {
        _id = id;
        _category = category;
    }

    public virtual Object Build()
    {
        var gameObject = new GameObject(_id.ToString());
        var detector = gameObject.AddComponent<T>();
        detector.id = _id;
        detector.category = _category;
        // Concatenating the enum gives its member name, so InfractionId.Collision yields
        // Locution_Infraction_Collision, the same name the object gets.
        detector.locutionKey = "Locution_Infraction_" + _id;
        return gameObject;
    }
}

[ResourceAsset("Infractions/AggressiveDriving")]
public class AggressiveDrivingPrefab : InfractionPrefab<AggressiveDriving>
{
    public AggressiveDrivingPrefab() : base(InfractionId.AggressiveDriving, Category.Security)
    {
    }
}

[ResourceAsset("Infractions/DirectionChangeOnSlope")]
public class DirectionChangeOnSlopePrefab : InfractionPrefab<DirectionChangeOnSlopeInfraction>
{
    public DirectionChangeOnSlopePrefab() : base(InfractionId.DirectionChangeOnSlope, Category.Security)
    {
    }
}

/// <summary>
/// The collisions: a cone's counts as a cone collision, any other as a collision.
/// </summary>
[ResourceAsset("Infractions/Collision")]
public class CollisionPrefab : InfractionPrefab<CollisionInfraction>
{
    /// <summary>
    /// Shares the Collision id with the AGX collision detector; the tag list below tells cone hits
    /// apart.
    /// </summary>
    public CollisionPrefab() : base(InfractionId.Collision, Category.Security)
    {
    }

    public override Object Build()
    {
        var gameObject = (GameObject)base.Build();
        // Each pair maps a tag on the object hit to the id reported instead: a Tags.Cone hit
        // becomes ConeCollision.
        gameObject.GetComponent<CollisionInfraction>().TagsToCheck = new List<CollisionInfraction.TagInfractionId>
        {
            new CollisionInfraction.TagInfractionId { Tag = Tags.Cone, InfractionId = InfractionId.ConeCollision }
        };
        return gameObject;
    }
}

[ResourceAsset("Infractions/BrakeOnAquaplaning")]
public class BrakeOnAquaplaningPrefab : InfractionPrefab<BrakeOnAquaplaningInfraction>
{
    public BrakeOnAquaplaningPrefab() : base(InfractionId.BrakeOnAquaplaning, Category.Security)
    {
    }
}

[ResourceAsset("Infractions/BrakeOnIcyTrack")]
public class BrakeOnIcyTrackPrefab : InfractionPrefab<BrakeOnIcyTrackInfraction>
{
    public BrakeOnIcyTrackPrefab() : base(InfractionId.BrakeOnIcyTrack, Category.Security)
    {
    }
}

[ResourceAsset("Infractions/WrongGearShift")]
public class WrongGearShiftPrefab : InfractionPrefab<DiscreteInfraction>
{
    public WrongGearShiftPrefab() : base(InfractionId.WrongGearShift, Category.Efficiency)
    {
    }

    public override Object Build()
    {
        var gameObject = (GameObject)base.Build();
        // The generic DiscreteInfraction carries the id, and WrongGearShiftCheck is added beside
        // it on the same object, so this is the one prefab here whose detector type does not name
        // its infraction.
        gameObject.AddComponent<WrongGearShiftCheck>();
        return gameObject;
    }
}
