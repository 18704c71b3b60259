using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A contact of the vehicle's body: the collider it touched last.
    /// </summary>
    public class CollisionData
    {
        public Collider LastContactedCollider;
    }
}
