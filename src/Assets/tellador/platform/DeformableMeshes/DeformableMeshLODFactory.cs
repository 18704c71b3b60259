using UnityEngine;

namespace Assets.tellador.platform.DeformableMeshes
{
    /// <summary>
    /// Chooses each terrain tile's level of detail: the high-resolution tile near the camera, the
    /// low-resolution one beyond the distance.
    /// </summary>
    public class DeformableMeshLODFactory
    {
        public float highResDistance = 60f;

        public bool IsHighRes(MeshController tile, Vector3 cameraPosition)
        {
            return Vector3.Distance(tile.transform.position, cameraPosition) <= highResDistance;
        }
    }
}
