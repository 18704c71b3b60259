namespace VehicleDynamics
{
    /// <summary>
    /// The ignition key's position; its value is the one the bus publishes.
    /// </summary>
    public enum IgnitionState
    {
        Off = -1,
        On = 0,
        Drive = 1,
        Ignite = 2
    }
}
