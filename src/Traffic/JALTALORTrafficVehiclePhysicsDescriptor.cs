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
