namespace VehicleDynamics.BrakeAssistantDevice
{
    /// <summary>
    /// The brake assistant's warning, from none (DEFAULT) through GREEN (the way ahead is clear)
    /// to RED (brake now).
    /// </summary>
    public enum Mode
    {
        DEFAULT,
        GREEN,
        YELLOW,
        ORANGE,
        RED
    }
}
