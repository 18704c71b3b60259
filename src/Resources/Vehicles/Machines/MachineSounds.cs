using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A vehicle's sounds (a machine's, the lift's): one prefab with its audio managers.
/// </summary>
public abstract class MachineSounds : IResourceBuilder
{
    private readonly Type[] _managers;

    protected MachineSounds(params Type[] managers)
    {
        _managers = managers;
    }

    public virtual Object Build()
    {
        var sounds = ScriptableObject.CreateInstance<VehicleSounds>();
        sounds.AudioManagers = new[] { new GameObject(GetType().Name, _managers) };
        return sounds;
    }
}
