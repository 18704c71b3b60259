using UnityEngine;

/// <summary>
/// Marks where on a vehicle the smoke of an overheated engine comes out.
/// </summary>
public class OverHeatSmokeDescriptor : MonoBehaviour
{
    public Vector3 smokePosition;
}
