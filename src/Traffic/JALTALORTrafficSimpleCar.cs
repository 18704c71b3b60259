using System.Collections.Generic;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;
using UnityEngine;

/// <summary>
/// Body of a traffic car: its top speed, its descriptors, wheels and dip lights, and how far its
/// back is from its centre.
/// </summary>
public class JALTALORTrafficSimpleCar : MonoBehaviour
{
    public class Lights
    {
        public List<GameObject> LightGameObject = new List<GameObject>();
        public List<Light> LightsComponents = new List<Light>();
    }

    public float maxSpeed = 120f;
    public JALTALORTrafficVehicleGraphicsDescriptor GraphicsDescriptor;
    public JALTALORTrafficVehiclePhysicsDescriptor PhysicsDescriptor;
    public Lights DipLights = new Lights();
    public JALTALORTrafficSimpleCar_Wheel[] FrontWheels = new JALTALORTrafficSimpleCar_Wheel[2];
    public JALTALORTrafficSimpleCar_Wheel[] BackWheels = new JALTALORTrafficSimpleCar_Wheel[2];
    public float OffsetVehicleToBack;

    public void Initialize()
    {
        enabled = true;
    }

    /// <summary>
    /// Leaves the environment it was spawned for: the car stops and its lights go off.
    /// </summary>
    public void NoEnviromentEvent()
    {
        enabled = false;
        foreach (GameObject light in DipLights.LightGameObject)
        {
            light.SetActive(false);
        }
    }
}
