using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public interface ISensorController
    {
        /// <summary>
        /// Acceleration in the vehicle's frame, in m/s²: x lateral, z longitudinal.
        /// </summary>
        Vector3 AccelerationRaw { get; }
    }
}
