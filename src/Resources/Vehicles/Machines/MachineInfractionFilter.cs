/*
 * Builds an InfractionFilter asset whose applicable infractions are the ids a subclass passes in.
 * Each Build gives a new asset with its own copy of the list, and passing no ids gives an empty
 * list.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;

/// <summary>
/// The infractions a machine is checked for.
/// </summary>
public abstract class MachineInfractionFilter : IResourceBuilder
{
    private readonly InfractionId[] _ids;

    protected MachineInfractionFilter(params InfractionId[] ids)
    {
        _ids = ids;
    }

    public Object Build()
    {
        var filter = ScriptableObject.CreateInstance<InfractionFilter>();
        filter.ApplicableInfractions = new List<InfractionId>(_ids);
        return filter;
    }
}
