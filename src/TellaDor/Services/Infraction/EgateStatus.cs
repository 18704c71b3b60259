namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Where the vehicle is in passing a gate.
    /// </summary>
    public enum EgateStatus
    {
        Out,
        Entering,
        Exiting
    }
}
