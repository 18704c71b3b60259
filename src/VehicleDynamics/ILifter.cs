namespace VehicleDynamics
{
    public partial interface ILifter
    {
        /// <summary>
        /// Mass on the forks, in kg.
        /// </summary>
        float MassLoaded { get; }

        /// <summary>
        /// How far the forks are shifted forward, 0 when back.
        /// </summary>
        float ForwardShiftValue { get; }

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
