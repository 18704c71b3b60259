namespace TellaDor.Services
{
    /// <summary>
    /// What the fleet server hands this simulator.
    /// </summary>
    public interface ISimFleetService
    {
        string AGXLicense { get; }
    }
}
