using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Base of the behaviours that act on the side that has authority over the network state. A
/// network object gets each authority behaviour whose ShouldAddBehaviour accepts it; the behaviour
/// starts its network part once (NetStart) and the authority sends its state sendRate times a
/// second (NetUpdate).
/// </summary>
public abstract class NetAuthorityBehaviour : NetworkBehaviour
{
    private static readonly Type[] BehaviourTypes = typeof(NetAuthorityBehaviour).Assembly.GetTypes()
        .Where(t => t.IsSubclassOf(typeof(NetAuthorityBehaviour)) && !t.IsAbstract).ToArray();

    protected float sendRate = 10;
    private bool _started;
    private float _nextSendTime;

    /// <summary>
    /// Adds to the object the authority behaviours that fit it, each configured for it.
    /// </summary>
    public static void AddBehaviours(GameObject gameObject)
    {
        foreach (Type type in BehaviourTypes)
        {
            if (ObjectUtil.IsNotNull(gameObject.GetComponent(type)))
            {
                continue;
            }
            var behaviour = (NetAuthorityBehaviour)gameObject.AddComponent(type);
            if (!behaviour.ShouldAddBehaviour())
            {
                DestroyImmediate(behaviour);
                continue;
            }
            behaviour.AddBehaviourToGameObject();
            behaviour.DefaultConfiguration();
        }
    }

    public virtual void Start()
    {
        if (_started)
        {
            return;
        }
        _started = true;
        NetStart();
    }

    protected virtual void Update()
    {
        if (!_started || !hasAuthority || Time.time < _nextSendTime)
        {
            return;
        }
        _nextSendTime = Time.time + 1f / sendRate;
        NetUpdate();
    }

    protected virtual void NetStart()
    {
    }

    protected virtual void NetUpdate()
    {
    }

    protected abstract bool ShouldAddBehaviour();

    protected virtual void AddBehaviourToGameObject()
    {
    }

    protected virtual void DefaultConfiguration()
    {
    }
}
