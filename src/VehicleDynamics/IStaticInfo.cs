namespace VehicleDynamics
{
    /// <summary>
    /// What the vehicle's dynamics know of its type.
    /// </summary>
    public interface IStaticInfo
    {
        /// <summary>
        /// Top speed, in km/h.
        /// </summary>
        float MaxSpeed { get; }
    }
}
