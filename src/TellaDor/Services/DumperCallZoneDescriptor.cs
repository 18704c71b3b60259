using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A box where the main vehicle calls a cargo dumper, which comes along the lane.
    /// </summary>
    public class DumperCallZoneDescriptor : MonoBehaviour
    {
        public int laneIndex;
        public Vector3 size = new Vector3(10f, 5f, 10f);

        public bool Contains(Vector3 position)
        {
            return new Bounds(transform.position, size).Contains(position);
        }
    }
}
