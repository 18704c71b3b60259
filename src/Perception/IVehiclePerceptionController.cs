using System;

namespace Perception
{
    /// <summary>
    /// What the vehicle senses of the objects around it.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action OnConeCollision;

        /// <summary>
        /// Raised with true when the vehicle enters an emergency braking area, false when it leaves.
        /// </summary>
        event Action<bool> OnEmergencyArea;
    }
}
