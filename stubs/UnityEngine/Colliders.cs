// Stand-in for UnityEngine: box colliders (turned with their transform, their bounds the world box that holds them) and wheel colliders, and rigidbodies keeping their motion and mass properties (a collider's is the nearest in its parents), placed at their transform.
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public PhysicMaterial sharedMaterial;

        public abstract Bounds bounds { get; }

        /// <summary>
        /// The collider's box in the world: its centre, rotation and half sizes (its bounds,
        /// unturned, unless it is a box collider).
        /// </summary>
        internal virtual Vector3 boxCenter => bounds.center;
        internal virtual Quaternion boxRotation => Quaternion.identity;
        internal virtual Vector3 boxExtents => bounds.extents;

        /// <summary>
        /// Whether the collider touches the other's box: where its own box meets it.
        /// </summary>
        internal virtual bool Touches(Collider other) => BoxesMeet(this, other);

        /// <summary>
        /// Two boxes meet where no axis separates them: none of either box's axes, nor the cross of
        /// an axis of each.
        /// </summary>
        private static bool BoxesMeet(Collider a, Collider b)
        {
            Vector3[] axesA = Axes(a.boxRotation), axesB = Axes(b.boxRotation);
            Vector3 extentsA = a.boxExtents, extentsB = b.boxExtents, offset = b.boxCenter - a.boxCenter;
            var axes = axesA.Concat(axesB).Concat(axesA.SelectMany(u => axesB.Select(v => Vector3.Cross(u, v))));
            return axes.All(axis => axis.sqrMagnitude < 1e-12f || Mathf.Abs(Vector3.Dot(offset, axis)) <= Reach(axesA, extentsA, axis) + Reach(axesB, extentsB, axis));
        }

        private protected static Vector3[] Axes(Quaternion rotation) => new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };

        /// <summary>
        /// How far a box of these axes and half sizes reaches from its centre along the axis.
        /// </summary>
        private protected static float Reach(Vector3[] axes, Vector3 extents, Vector3 axis)
        {
            return extents.x * Mathf.Abs(Vector3.Dot(axes[0], axis)) + extents.y * Mathf.Abs(Vector3.Dot(axes[1], axis)) + extents.z * Mathf.Abs(Vector3.Dot(axes[2], axis));
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 boxCenter => transform.TransformPoint(center);
        internal override Quaternion boxRotation => transform.rotation;
        internal override Vector3 boxExtents => Vector3.Scale(size, transform.lossyScale) * 0.5f;

        /// <summary>
        /// The world box that holds the turned box.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3[] axes = Axes(boxRotation);
                Vector3 extents = boxExtents;
                return new Bounds(boxCenter, 2f * new Vector3(Reach(axes, extents, Vector3.right), Reach(axes, extents, Vector3.up), Reach(axes, extents, Vector3.forward)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public RigidbodyInterpolation interpolation;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 inertiaTensor = Vector3.one;
        public Quaternion inertiaTensorRotation = Quaternion.identity;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
    }

    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public class WheelCollider : Collider
    {
        public override Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
}
