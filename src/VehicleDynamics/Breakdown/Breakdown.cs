using System;

namespace VehicleDynamics.Breakdown
{
    public enum Id
    {
        EngineFailure,
        Overheating,
        NoFuel,
        DoorBroken,
        LightsFailure,
        WheelMisalignment,
        Puncture,
        SuspensionFailure,
        ClutchBroken,
        BrakeFailure,
        SteeringBroken
    }

    /// <summary>
    /// A breakdown that has happened or has been repaired.
    /// </summary>
    public class Breakdown
    {
        public Breakdown(Id id, bool isBrokenDown)
        {
            Id = id;
            IsBrokenDown = isBrokenDown;
        }

        public Id Id { get; private set; }

        public bool IsBrokenDown { get; private set; }
    }

    public interface IBreakdownController
    {
        event Action<Breakdown> OnBrokendown;

        event Action<Breakdown> OnRepaired;
    }
}
