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

        /// <summary>
        /// Distance from the rear to the nearest obstacle behind, in metres.
        /// </summary>
        float DistanceDetectedInParkingSensor { get; }

        bool IsParkingSensorActivated { get; }

        bool IsParkingSensorEnabled { get; }

        /// <summary>
        /// Whether the active parking sensor detects an obstacle within its range.
        /// </summary>
        bool IsEntityInParkingSensor { get; }

        /// <summary>
        /// The side of the nearest obstacle behind: -1 left, 1 right, 0 both as near.
        /// </summary>
        int ParkingSensorDistanceComparer { get; }

        event Action<bool> OnParkingSensorActivated;

        event Action<bool> OnExpansionJointSensorActivated;

        bool IsBlindSpotSensorEnabled { get; }

        /// <summary>
        /// Something is beside the vehicle behind the driver, where the mirrors do not show it: on
        /// either side, on the left or on the right.
        /// </summary>
        bool IsEntityInBlindSpot { get; }

        bool IsEntityInBlindSpotOnTheLeft { get; }

        bool IsEntityInBlindSpotOnTheRight { get; }
    }
}
