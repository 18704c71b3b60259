using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The model piece of a pedestrian: one of its models, chosen at random, is put under it.
/// </summary>
public class JALTALORTrafficPedestrianGraphicsDescriptor : MonoBehaviour
{
    public List<GameObject> Pedestrians = new List<GameObject>();

    public void CreateRandomPedestrian(Action<GameObject> onSpawned)
    {
        onSpawned(Instantiate(Pedestrians[UnityEngine.Random.Range(0, Pedestrians.Count)], transform));
    }
}
