namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    /// <summary>
    /// The plugin that sets up the AGX simulation where the product enables it.
    /// </summary>
    public interface IAlgorixEnablerPlugin : IOrchestratorPlugin
    {
    }
}
