namespace VehicleDynamics.BrakeAssistantDevice
{
    /// <summary>
    /// Whether the brake assistant is watching the way ahead.
    /// </summary>
    public enum Status
    {
        ENABLED,
        DISABLED
    }
}
