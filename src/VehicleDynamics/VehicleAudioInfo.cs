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

        /// <summary>
        /// The acceleration above which driving is aggressive, in m/s²: longitudinal in x, lateral in z.
        /// </summary>
        UnityEngine.Vector3 MaxAccelerationInfractionThreshold { get; }
    }

    public partial class VehicleInstance
    {
        public float maxSpeed = 120f;
        public UnityEngine.Vector3 maxAccelerationInfractionThreshold = new UnityEngine.Vector3(3f, 0f, 3f);

        public float MaxSpeed => maxSpeed;

        public UnityEngine.Vector3 MaxAccelerationInfractionThreshold => maxAccelerationInfractionThreshold;

        public T[] GetComponentsInVehicle<T>()
        {
            return GetComponentsInChildren<T>(true);
        }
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

    public partial interface IRampControl
    {
        bool IsMoving { get; }
    }

    /// <summary>
    /// The blade's tilt command, from -1 to 1.
    /// </summary>
    public partial interface IMachineryBlade
    {
        float TiltInput { get; }
    }

    /// <summary>
    /// A wheel's side on its axle: the default (left) or the right one.
    /// </summary>
    public enum WheelPosition
    {
        Default,
        Right
    }

    public partial interface IWheels
    {
        /// <summary>
        /// The index in WheelStates of the wheel on that axle and side.
        /// </summary>
        int GetWheelIndex(int axle, WheelPosition position);
    }

    public partial interface IVehicleInstance
    {
        /// <summary>
        /// Every component of that type in the vehicle, inactive parts included.
        /// </summary>
        T[] GetComponentsInVehicle<T>();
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

namespace VehicleDynamics.Components
{
    public partial interface IWheelState
    {
        /// <summary>
        /// The wheel's spin, in rad/s.
        /// </summary>
        float angularVelocity { get; }
    }
}
