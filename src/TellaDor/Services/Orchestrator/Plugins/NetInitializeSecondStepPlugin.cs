/*
 * Synchronously asks the network service to spawn scene objects and mark the client ready, then
 * reports completion. In SimulationConfiguration it comes after the scenes loader.
 */
using TellaDor.HUD;
using Zenject;


namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeSecondStepPlugin : BaseOrchestratorPlugin, INetInitializeSecondStepPlugin
    {
        [Inject]
        private INetworkService netService;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            this.netService.SpawnSceneObjects();
            this.netService.SetClientReady();
            
            this.Initialized();
        }
       

        public override void Dispose()
        {
            this.Disposed();
        }
    }
}
