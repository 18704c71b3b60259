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
}
