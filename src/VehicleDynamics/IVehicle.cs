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

    public interface IVehicleRigidbody
    {
        float SpeedInKilometersPerHour();

        float SpeedInMeterPerSecond();

        float Mass { get; }

        void AddRelativeForce(UnityEngine.Vector3 force);
    }

    public partial interface IEngine
    {
        bool IsWorking();

        float Rpm();
    }

    public interface IGearbox
    {
        int Gear();

        bool IsManual();

        GearboxAutomaticGear GetAutomaticMode();

        /// <summary>
        /// A gear change is under way.
        /// </summary>
        bool IsShifting();

        /// <summary>
        /// The automatic gearbox is held in a gear by the driver for a while.
        /// </summary>
        bool IsTemporalMode { get; }
    }

    /// <summary>
    /// The driver's controls, from 0 (released) to 1 (fully pressed).
    /// </summary>
    public interface IVehicleInput
    {
        float Throttle();

        float Brake();

        float ClutchPedal();

        bool IsBraking();

        /// <summary>
        /// Braking that the driver did not ask for (an assistant's), which lights no brake light.
        /// </summary>
        bool IsHiddenBrake();
    }

    public interface IInclinometer
    {
        /// <summary>
        /// Pitch in degrees, positive nose up.
        /// </summary>
        float Pitching { get; }

        /// <summary>
        /// Roll in degrees, positive to the right.
        /// </summary>
        float Rolling { get; }

        /// <summary>
        /// Slope in percent, positive uphill.
        /// </summary>
        float Grade { get; }
    }

    /// <summary>
    /// Tells when wheels leave the road (with how many are off) and when all are back on it.
    /// </summary>
    public interface IOffroad
    {
        event System.Action<int> OnOffroad;

        event System.Action OnOnroad;
    }

    public interface ISteer
    {
    }
}
