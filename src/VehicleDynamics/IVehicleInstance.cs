using Perception;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A spawned vehicle: its dynamics, its 3D model and its perception of the surroundings.
    /// </summary>
    public interface IVehicleInstance
    {
        IVehicle Dynamics { get; }

        GameObject Model3D { get; }

        IVehiclePerceptionController PerceptionController { get; }
    }
}
