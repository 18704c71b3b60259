namespace TellaDor.Services
{
    /// <summary>
    /// What the fleet server hands this simulator.
    /// </summary>
    public interface ISimFleetService
    {
        string AGXLicense { get; }
    }

    /// <summary>
    /// The fleet server's hand-outs; a simulator outside a fleet has no AGX licence.
    /// </summary>
    public class SimFleetService : ISimFleetService
    {
        public string AGXLicense { get; set; }
    }
}
