using System;
using agxCollide;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The forks of an AGX lifter: what they hit and whether they drag on the ground.
    /// </summary>
    public interface ILifterAGX
    {
        /// <summary>
        /// The forks hit an object (given with the contact and its tags).
        /// </summary>
        event Action<GameObject, GeometryContact, Tags[]> OnForkCollision;

        /// <summary>
        /// The forks touch the ground (given).
        /// </summary>
        event Action<GameObject> OnForkTouchingGround;

        event Action OnForkIsNotTouchingGround;
    }
}
