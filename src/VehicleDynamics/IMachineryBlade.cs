namespace VehicleDynamics
{
    /// <summary>
    /// A blade or ripper's lift command, from -1 (lower) to 1 (raise).
    /// </summary>
    public partial interface IMachineryBlade
    {
        float LiftInput { get; }

        /// <summary>
        /// The blade's tilt command, from -1 to 1.
        /// </summary>
        float TiltInput { get; }
    }
}
