using System;

namespace Perception
{
    public partial interface IVehiclePerceptionController
    {
        /// <summary>
        /// Distance from the rear to the nearest obstacle behind, in metres.
        /// </summary>
        float DistanceDetectedInParkingSensor { get; }

        bool IsParkingSensorActivated { get; }

        event Action<bool> OnParkingSensorActivated;

        event Action<bool> OnExpansionJointSensorActivated;
    }
}
