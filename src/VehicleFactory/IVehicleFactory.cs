using UnityEngine;

namespace VehicleFactory
{
    public interface IVehicleFactory
    {
        /// <summary>
        /// A new copy of the vehicle's lights, or null when it has none.
        /// </summary>
        VehicleLightsDescriptor InstantiateLights();

        /// <summary>
        /// A new copy of the vehicle's external camera pivots.
        /// </summary>
        GameObject IntantiateExternalCameraPivots();
    }
}
