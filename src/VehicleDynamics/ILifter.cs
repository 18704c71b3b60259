namespace VehicleDynamics
{
    public partial interface ILifter
    {
        /// <summary>
        /// Mass on the forks, in kg.
        /// </summary>
        float MassLoaded { get; }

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
