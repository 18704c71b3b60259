// Stand-in for iTS: a box volume that limits where traffic may spawn, and the event triggers of a spawner.
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficVolume : MonoBehaviour
{
    public Vector3 size = new Vector3(100f, 100f, 100f);
    public List<TSTrafficAI> carsOnThisSection = new List<TSTrafficAI>();

    public bool Contains(Vector3 point) => new Bounds(transform.position, size).Contains(point);
}

public class TSEventTrigger : MonoBehaviour
{
}
