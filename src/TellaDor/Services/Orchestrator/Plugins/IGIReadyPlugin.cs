/*
 * Marker interface with no members that tags an orchestrator plugin as IGIReadyPlugin.
 */
namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IGIReadyPlugin : IOrchestratorPlugin { }
}
