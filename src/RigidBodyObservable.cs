using System;
using UnityEngine;

/// <summary>
/// Tells its observers when a collider enters this object's trigger.
/// </summary>
public class RigidBodyObservable : MonoBehaviour
{
    public event Action<Collider, GameObject> OnTriggerEnterObserver;

    public void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterObserver?.Invoke(other, gameObject);
    }
}
