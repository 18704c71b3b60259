using System;
using agxCollide;
using AGXUnity;
using AGXUnity.Utils;
using TellaDor.Services.Algoryx;
using UnityEngine;

namespace VehicleDynamics.Components
{
    /// <summary>
    /// A machine's body as an AGX rigid body: its speed and mass are the body's, and each contact
    /// the simulation reports on one of the body's geometries is told with the other object's tags.
    /// </summary>
    public class AlgoryxVehicleRigidbody : MonoBehaviour, IVehicleRigidbody
    {
        public AGXUnity.RigidBody Body;
        public float mass = 5000f;

        public event Action<GeometryContact, Tags[]> OnAlgoryxCollision;

        /// <summary>
        /// The contacts of the body's Unity colliders, beside the AGX ones.
        /// </summary>
        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;

        public float Mass => mass;

        /// <summary>
        /// The body's velocity in the vehicle's frame, in m/s.
        /// </summary>
        public Vector3 LocalVelocity
        {
            get
            {
                var native = Body != null ? Body.Native : null;
                if (native == null)
                {
                    return Vector3.zero;
                }
                var velocity = native.getVelocity();
                return transform.InverseTransformDirection(new Vector3(-(float)velocity.x, (float)velocity.y, (float)velocity.z));
            }
        }

        public float SpeedInMeterPerSecond() => LocalVelocity.magnitude;

        public float SpeedInKilometersPerHour() => SpeedInMeterPerSecond() * 3.6f;

        public void AddRelativeForce(Vector3 force)
        {
            Body?.Native?.addForce(transform.TransformDirection(force).ToHandedVec3());
        }

        private void OnCollisionEnter(Collision collision)
        {
            OnVehicleRawCollision?.Invoke(collision.collider);
            OnVehicleCollision?.Invoke(new CollisionData { LastContactedCollider = collision.collider });
        }

        private void OnTriggerEnter(Collider other) => OnVehicleTrigger?.Invoke(other);

        private void Start()
        {
            Simulation.Instance.ContactCallbacks.OnContact(OnContact);
        }

        private void OnDestroy()
        {
            if (Simulation.HasInstance)
            {
                Simulation.Instance.ContactCallbacks.Remove(OnContact);
            }
        }

        /// <summary>
        /// A contact of the simulation: when one side is this body's, the other side's tags go with
        /// it to the listeners.
        /// </summary>
        public void OnContact(GeometryContact contact)
        {
            var pair = contact.getGeometryPair();
            var first = AlgoryxGeometry.GameObjectOf(pair.first);
            var second = AlgoryxGeometry.GameObjectOf(pair.second);
            GameObject other = IsMine(first) ? second : IsMine(second) ? first : null;
            if (ObjectUtil.IsNotNull(other))
            {
                OnAlgoryxCollision?.Invoke(contact, AlgoryxGeometry.TagsOf(other));
            }
        }

        private bool IsMine(GameObject gameObject)
        {
            return ObjectUtil.IsNotNull(gameObject) && gameObject.transform.IsChildOf(transform);
        }
    }
}
