namespace VehicleDynamics
{
    public interface IFuelTank
    {
        /// <summary>
        /// Fuel left, from 0 (empty) to 1 (full).
        /// </summary>
        float FillRate { get; }
    }
}
