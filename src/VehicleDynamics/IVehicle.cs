namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's dynamics: its rigidbody and its interior components by interface.
    /// </summary>
    public interface IVehicle
    {
        IVehicleRigidbody VehicleRigidbody { get; }

        IVehicleTransform VehicleTransform { get; }

        VehiclePhysics.VehicleBase VehicleBase { get; }

        /// <summary>
        /// The distance the vehicle needs to stop from its speed at full braking, in metres.
        /// </summary>
        float TheoricalBrakingDistanceInMeters();

        /// <summary>
        /// The interior component of that interface, or null when the vehicle has none.
        /// </summary>
        T GetInteriorComponent<T>() where T : class;
    }
}
