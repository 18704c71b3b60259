using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The model's wheel pivots, which the physics wheels turn.
/// </summary>
public class WheelsPivotDescriptor : MonoBehaviour
{
    public List<Transform> FrontWheels = new List<Transform>();
    public List<Transform> BackWheels = new List<Transform>();
    public List<VehicleTextureDescriptor.MyList> TransformPivots = new List<VehicleTextureDescriptor.MyList>();
}
