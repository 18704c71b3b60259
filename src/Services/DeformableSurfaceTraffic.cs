using UnityEngine;

namespace Services
{
    /// <summary>
    /// Traffic driving over the deformable surface.
    /// </summary>
    public class DeformableSurfaceTraffic : MonoBehaviour
    {
    }
}
