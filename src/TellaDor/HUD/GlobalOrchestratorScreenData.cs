using TellaDor.Services;

namespace TellaDor.HUD
{
    /// <summary>
    /// Data for the loading screen: the orchestrator whose progress it shows.
    /// </summary>
    public class GlobalOrchestratorScreenData
    {
        public GlobalOrchestratorFromList GlobalOrchestrator;
    }
}
