using UnityEngine;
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
