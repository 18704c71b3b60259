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
}
