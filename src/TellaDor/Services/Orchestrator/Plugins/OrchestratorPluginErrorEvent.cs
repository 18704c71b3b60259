/*
 * Handler for a plugin failure, given its kind, a numeric code and the reason text.
 */
namespace TellaDor.Services.Orchestrator.Plugins
{
    public delegate void OrchestratorPluginErrorEvent(OrchestratorError error, int errorCode, string reason);
}
