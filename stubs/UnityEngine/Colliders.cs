// Stand-in for UnityEngine: box and wheel colliders with their world bounds, and rigidbodies keeping their motion and mass properties (a collider's is the nearest in its parents), placed at their transform.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public PhysicMaterial sharedMaterial;

        public abstract Bounds bounds { get; }

        /// <summary>
        /// Whether the collider touches the box: where its bounds meet it.
        /// </summary>
        internal virtual bool Touches(Bounds box) => bounds.Intersects(box);

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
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
