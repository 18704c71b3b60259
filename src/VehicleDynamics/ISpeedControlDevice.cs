namespace VehicleDynamics
{
    public interface ISpeedControlDevice
    {
        /// <summary>
        /// The retarder's step, 0 when off.
        /// </summary>
        int Retarder { get; }
    }
}
