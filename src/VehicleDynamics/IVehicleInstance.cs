using Perception;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    /// <summary>
    /// A spawned vehicle: its dynamics, its 3D model and its perception of the surroundings.
    /// </summary>
    public partial interface IVehicleInstance
    {
        /// <summary>
        /// The motor vehicle id of the vehicle database.
        /// </summary>
        int Id { get; }

        IVehicle Dynamics { get; }

        GameObject Model3D { get; }

        /// <summary>
        /// The vehicle as it is drawn, which the other stations follow.
        /// </summary>
        Transform GraphicVehicle { get; }

        Transform Transform { get; }

        /// <summary>
        /// Whether the vehicle has its dynamics and can drive.
        /// </summary>
        bool IsReady { get; }

        IVehiclePerceptionController PerceptionController { get; }

        IBreakdownController BreakdownController { get; }

        /// <summary>
        /// Puts the object under the vehicle, keeping its local placement.
        /// </summary>
        void AddChild(Transform child);

        /// <summary>
        /// The first component of that type anywhere in the vehicle, inactive parts included.
        /// </summary>
        T GetComponentInVehicle<T>();

        /// <summary>
        /// Every component of that type in the vehicle, inactive parts included.
        /// </summary>
        T[] GetComponentsInVehicle<T>();
    }
}
