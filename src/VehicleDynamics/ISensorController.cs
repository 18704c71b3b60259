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

        float SpeedInKmPerHour { get; }
    }
}
