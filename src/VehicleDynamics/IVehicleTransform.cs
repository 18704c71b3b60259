using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// Where the vehicle is and where it faces, in world space.
    /// </summary>
    public interface IVehicleTransform
    {
        Vector3 Position { get; }

        Vector3 Forward { get; }

        Transform Transform { get; }
    }
}
