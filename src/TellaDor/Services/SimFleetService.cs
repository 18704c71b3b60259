namespace TellaDor.Services
{
    /// <summary>
    /// The fleet server's hand-outs; a simulator outside a fleet has no AGX licence.
    /// </summary>
    public class SimFleetService : ISimFleetService
    {
        public string AGXLicense { get; set; }
    }
}
