using System;

namespace Perception
{
    /// <summary>
    /// What the vehicle senses of the objects around it.
    /// </summary>
    public partial interface IVehiclePerceptionController
    {
        event Action OnConeCollision;

        bool IsRoofed { get; }

        event Action<bool> OnCeilingChanged;

        /// <summary>
        /// Raised with true when the vehicle enters an emergency braking area, false when it leaves.
        /// </summary>
        event Action<bool> OnEmergencyArea;
    }
}
