using System;
using System.Collections.Generic;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;
using UnityEngine;

/// <summary>
/// The physics piece of a traffic vehicle: its body collider and its wheels.
/// </summary>
public class JALTALORTrafficVehiclePhysicsDescriptor : MonoBehaviour
{
    public Collider VehicleCollider;
    public List<JALTALORTrafficSimpleCar_Wheel> FrontWheels = new List<JALTALORTrafficSimpleCar_Wheel>();
    public List<JALTALORTrafficSimpleCar_Wheel> BackWheels = new List<JALTALORTrafficSimpleCar_Wheel>();
}

/// <summary>
/// The model piece of a traffic vehicle: the minimap icon, dust and dip light with the pivots
/// they go under, and the clones made of them.
/// </summary>
public class JALTALORTrafficVehicleGraphicsDescriptor : MonoBehaviour
{
    public GameObject MinimapIcon;
    public Transform MinimapIconPivot;
    public ParticleSystem DustParticleSystem;
    public Transform DustParticleSystemPivot;
    public ParticleSystem DustParticleClone;
    public Light DipLight;
    public Transform DipLightPivot;
    public GameObject DipLightClone;
    public Renderer ChasisRenderer;
}

/// <summary>
/// The model's wheel pivots, which the physics wheels turn.
/// </summary>
public class WheelsPivotDescriptor : MonoBehaviour
{
    public List<Transform> FrontWheels = new List<Transform>();
    public List<Transform> BackWheels = new List<Transform>();
    public List<VehicleTextureDescriptor.MyList> TransformPivots = new List<VehicleTextureDescriptor.MyList>();
}

/// <summary>
/// The textured parts of a vehicle model; each entry names a wheel pivot.
/// </summary>
public class VehicleTextureDescriptor : MonoBehaviour
{
    [System.Serializable]
    public class MyList
    {
        public Transform TransformPivot;
    }
}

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
