namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's dynamics: its rigidbody and its interior components by interface.
    /// </summary>
    public interface IVehicle
    {
        IVehicleRigidbody VehicleRigidbody { get; }

        IVehicleTransform VehicleTransform { get; }

        /// <summary>
        /// The distance the vehicle needs to stop from its speed at full braking, in metres.
        /// </summary>
        float TheoricalBrakingDistanceInMeters();

        /// <summary>
        /// The interior component of that interface, or null when the vehicle has none.
        /// </summary>
        T GetInteriorComponent<T>() where T : class;
    }

    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();

        float SpeedInMeterPerSecond();
    }

    public interface IEngine
    {
        bool IsWorking();

        float Rpm();
    }

    public interface IGearbox
    {
        int Gear();

        bool IsManual();
    }

    /// <summary>
    /// The driver's controls, from 0 (released) to 1 (fully pressed).
    /// </summary>
    public interface IVehicleInput
    {
        float Throttle();

        float Brake();

        float ClutchPedal();
    }

    public interface IInclinometer
    {
        /// <summary>
        /// Pitch in degrees, positive nose up.
        /// </summary>
        float Pitching { get; }
    }

    public interface ISteer
    {
    }
}
