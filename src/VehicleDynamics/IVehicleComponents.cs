namespace VehicleDynamics
{
    /// <summary>
    /// The ignition key's position; its value is the one the bus publishes.
    /// </summary>
    public enum IgnitionState
    {
        Off = -1,
        On = 0,
        Drive = 1,
        Ignite = 2
    }

    public enum GearboxAutomaticGear
    {
        P,
        R,
        N,
        D
    }

    public enum TransferState
    {
        TwoH,
        FourH,
        FourL
    }

    public partial interface IIgnitionController
    {
        IgnitionState Status { get; }
    }

    /// <summary>
    /// Brake force on each axle, from 0 to 1, and the hand brake.
    /// </summary>
    public interface IVehicleBrakes
    {
        float FrontBrake { get; }

        float RearBrake { get; }

        bool HandBrake { get; }
    }

    public partial interface IWheels
    {
        Components.IWheelState[] WheelStates();
    }

    public interface IFuelTank
    {
        /// <summary>
        /// Fuel left, from 0 (empty) to 1 (full).
        /// </summary>
        float FillRate { get; }
    }

    public interface IDoors
    {
        bool[] DoorsOpen { get; }
    }

    public interface IBulldozer
    {
        /// <summary>
        /// The shuttle gear: negative in reverse, 0 in neutral.
        /// </summary>
        int Gear { get; }
    }

    public interface IKickstand
    {
        bool IsDown { get; }
    }

    public interface IGearPreselector
    {
        bool IsPreselected { get; }
    }

    /// <summary>
    /// The driving aids that are acting.
    /// </summary>
    public interface IAids
    {
        bool Abs { get; }

        bool Esp { get; }

        bool Asr { get; }
    }

    public interface ISpeedControlDevice
    {
        /// <summary>
        /// The retarder's step, 0 when off.
        /// </summary>
        int Retarder { get; }
    }

    public interface ICargo
    {
        /// <summary>
        /// Load carried, from 0 (empty) to 1 (full).
        /// </summary>
        float FillLevel();

        event System.Action OnLoadChanged;
    }

    public interface IDumper
    {
        /// <summary>
        /// The tipper's raise, from 0 (down) to 1 (fully raised).
        /// </summary>
        float DumpPosition { get; }
    }

    public interface ITransfer
    {
        TransferState State { get; }

        bool DifferentialLock { get; }
    }

    public interface IRabbitTurtleController
    {
        bool IsTurtle { get; }
    }

    public interface IRabbitTurtleControl
    {
        bool IsTurtle { get; }
    }

    /// <summary>
    /// A machine with a bucket: fill from 0 (empty) to 1 (full).
    /// </summary>
    public interface IWheelLoader
    {
        float BucketFill { get; }
    }

    public interface IExcavator
    {
        float BucketFill { get; }
    }

    public interface IBackhoeLoader
    {
        float BucketFill { get; }
    }

    public interface IStabilizers
    {
        bool IsMoving();
    }

    /// <summary>
    /// A blade or ripper's lift command, from -1 (lower) to 1 (raise).
    /// </summary>
    public partial interface IMachineryBlade
    {
        float LiftInput { get; }
    }

    public interface IRipper
    {
        float LiftInput { get; }
    }

    public partial interface IFork
    {
        /// <summary>
        /// The forks' height above their lowest, in metres.
        /// </summary>
        float Height { get; }
    }

    public partial interface ILifter
    {
        /// <summary>
        /// Mass on the forks, in kg.
        /// </summary>
        float MassLoaded { get; }
    }

    public partial interface IRampControl
    {
        int Status { get; }

        /// <summary>
        /// The ramp could not retract.
        /// </summary>
        event System.Action OnRetractingFailed;
    }

    /// <summary>
    /// A pedal, from 0 (released) to 1 (fully pressed).
    /// </summary>
    public interface IInchingPedal
    {
        float Pedal { get; }
    }

    public interface IDeadMan
    {
        float Pedal { get; }
    }
}
