/*
 * Kinds of orchestrator failure; a failed load is the only one.
 */
namespace TellaDor.Services.Orchestrator.Plugins
{
    public enum OrchestratorError
    {
        LoadFailed
    }
}
