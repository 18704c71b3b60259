namespace VehicleDynamics.Input
{
    /// <summary>
    /// The AGX drive train of a machine.
    /// </summary>
    public interface IAGXSimplePowrTrainManager
    {
        /// <summary>
        /// The drive train's output speed in rpm: positive driving forward, negative in reverse.
        /// </summary>
        float outputRpm { get; }
    }
}
