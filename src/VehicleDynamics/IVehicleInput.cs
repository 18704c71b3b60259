namespace VehicleDynamics
{
    /// <summary>
    /// The driver's controls, from 0 (released) to 1 (fully pressed).
    /// </summary>
    public interface IVehicleInput
    {
        float Throttle();

        float Brake();

        float ClutchPedal();

        bool IsBraking();

        /// <summary>
        /// Braking that the driver did not ask for (an assistant's), which lights no brake light.
        /// </summary>
        bool IsHiddenBrake();
    }
}
