using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public partial interface ISensorController
    {
        /// <summary>
        /// Acceleration in the vehicle's frame, in m/s²: x lateral, z longitudinal.
        /// </summary>
        Vector3 AccelerationRaw { get; }

        /// <summary>
        /// Distance driven since the vehicle was spawned, in km.
        /// </summary>
        float DistanceTraveled { get; }

        /// <summary>
        /// The vehicle's total distance, in kilometres.
        /// </summary>
        float Odometer { get; }

        float SpeedInKmPerHour { get; }
    }
}
