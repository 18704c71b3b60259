namespace VehicleDynamics
{
    public partial interface IRampControl
    {
        int Status { get; }

        bool IsMoving { get; }

        /// <summary>
        /// The ramp could not retract.
        /// </summary>
        event System.Action OnRetractingFailed;
    }
}
