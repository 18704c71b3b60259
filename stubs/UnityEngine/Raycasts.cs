// Stand-in for UnityEngine: sphere, capsule and terrain colliders, and raycasts against the colliders' boxes (a box collider's turned with it, the others' their world bounds).
using System.Linq;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * radius * 2f;
                size[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(transform.TransformPoint(center), size);
            }
        }
    }

    public class TerrainCollider : Collider
    {
        public override Bounds bounds => new Bounds(transform.position, new Vector3(100000f, 0f, 100000f));
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public enum QueryTriggerInteraction
    {
        Ignore,
        Collide
    }

    public static partial class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction != QueryTriggerInteraction.Collide);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask, false);
        }

        /// <summary>
        /// The nearest enabled collider on a layer of the mask whose box (a box collider's turned
        /// with it) the ray enters within maxDistance; a collider that holds the ray's origin is not
        /// hit, nor one the ray only grazes, lying in the plane of a face.
        /// </summary>
        private static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, bool ignoreTriggers)
        {
            hitInfo = default;
            var dir = direction.normalized;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !(ignoreTriggers && c.isTrigger) && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Quaternion toBox = Quaternion.Inverse(c.boxRotation);
                Vector3 from = toBox * (origin - c.boxCenter), along = toBox * dir;
                var b = new Bounds(Vector3.zero, c.boxExtents * 2f);
                if (b.Contains(from))
                {
                    continue;
                }
                float near = 0f, far = maxDistance;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Mathf.Abs(along[i]) < 1e-6f)
                    {
                        miss = from[i] <= b.min[i] || from[i] >= b.max[i];
                        continue;
                    }
                    float t1 = (b.min[i] - from[i]) / along[i], t2 = (b.max[i] - from[i]) / along[i];
                    near = Mathf.Max(near, Mathf.Min(t1, t2));
                    far = Mathf.Min(far, Mathf.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && (!found || near < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + dir * near, distance = near, collider = c };
                }
            }
            return found;
        }
    }
}
