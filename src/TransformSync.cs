using UnityEngine;

/// <summary>
/// Marks an object whose transform is kept in step across the network.
/// </summary>
public class TransformSync : MonoBehaviour
{
    public void Respawn(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
    }
}
