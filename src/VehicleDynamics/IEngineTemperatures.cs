namespace VehicleDynamics
{
    /// <summary>
    /// The engine's coolant and oil temperatures, in degrees Celsius.
    /// </summary>
    public interface IEngineTemperatures
    {
        float WaterTemperature { get; }

        float OilTemperature { get; }
    }
}
