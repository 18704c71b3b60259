using UnityEngine;

/// <summary>
/// Marks a vehicle's model and names its main mesh, whose shader the lights switch.
/// </summary>
public class VehicleMeshDescriptor : MonoBehaviour
{
    public SkinnedMeshRenderer mainSkinnedMesh;
}
