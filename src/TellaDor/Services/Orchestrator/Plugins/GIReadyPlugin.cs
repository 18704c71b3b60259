/*
 * Holds back plugin completion until Unity's dynamic global illumination reports convergence,
 * polling every 0.1 seconds on the coroutine service. If it never converges, Initialized is never
 * called.
 */
using TellaDor.HUD;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class GIReadyPlugin: BaseOrchestratorPlugin, IGIReadyPlugin
    {
        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            this.coroutineService.StartCoroutine(this, this.WaitUntilGIIsReady());
        }

        private IEnumerator<float> WaitUntilGIIsReady()
        {
            while (!DynamicGI.isConverged)
            {
                yield return CoroutineUtils.WaitForSeconds(0.1f);
            }

            this.Initialized();
        }


        public override void Dispose()
        {
            this.Disposed();
    }
}

}
