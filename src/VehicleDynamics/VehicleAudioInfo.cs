namespace VehicleDynamics
{
    /// <summary>
    /// What the vehicle's dynamics know of themselves besides their state.
    /// </summary>
    public partial interface IStaticInfo
    {
        /// <summary>
        /// Top speed, in km/h.
        /// </summary>
        float MaxSpeed { get; }
    }

    public partial class VehicleInstance
    {
        public float maxSpeed = 120f;

        public float MaxSpeed => maxSpeed;
    }

    public partial interface IEngine
    {
        float MaxRpm { get; }
    }

    public partial interface IIgnitionController
    {
        /// <summary>
        /// Where the key is turned, Ignite while it cranks the engine.
        /// </summary>
        IgnitionState KeyStatus { get; }

        /// <summary>
        /// True while the ignition does not answer the key.
        /// </summary>
        bool IsBlocked { get; }
    }

    /// <summary>
    /// Where the forks move: down, up, left, right, or tilting.
    /// </summary>
    public enum Movement
    {
        DOWN,
        UP,
        L,
        R,
        PITCH_DOWN,
        PITCH_UP
    }

    public partial interface IFork
    {
        bool IsMoving();

        Movement GetMovement();
    }

    /// <summary>
    /// Each axis of the lifter: whether it answers, and its speed command from -1 to 1.
    /// </summary>
    public partial interface ILifter
    {
        bool IsTiltActive { get; }

        float NormalizedTiltSpeedCmd { get; }

        bool IsLiftActive { get; }

        float NormalizedLifterSpeedCmd { get; }

        bool IsSideActive { get; }

        float NormalizedSideSpeedCmd { get; }

        bool IsShiftActive { get; }

        float NormalizedShiftSpeedCmd { get; }
    }
}

namespace VehicleDynamics.Sensor
{
    public partial interface ISensorController
    {
        float SpeedInKmPerHour { get; }
    }
}
