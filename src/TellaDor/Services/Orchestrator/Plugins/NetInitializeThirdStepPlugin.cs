using TellaDor.HUD;
using UnityEngine;



namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// Calls Start by hand on every authority behaviour found in the loaded scenes.
    /// </summary>
    public class NetInitializeThirdStepPlugin : BaseOrchestratorPlugin, INetInitializeThirdStepPlugin
    {
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            foreach ( var authority in GameObject.FindObjectsOfType<NetAuthorityBehaviour>())
            {
                authority.Start(); // Some scene behaviours may call client/server function and there no instance so far
            }
            this.Initialized();
        }

        public override void Dispose()
        {
            this.Disposed();
        }
    }
}
