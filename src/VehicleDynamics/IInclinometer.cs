namespace VehicleDynamics
{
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
}
