namespace VehicleDynamics
{
    public interface ICargo
    {
        /// <summary>
        /// Load carried, from 0 (empty) to 1 (full).
        /// </summary>
        float FillLevel();

        event System.Action OnLoadChanged;
    }
}
