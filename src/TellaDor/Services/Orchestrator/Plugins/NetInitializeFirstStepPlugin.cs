/*
 * Waits frame by frame until the network service reports a connection, then sends a CONFIGURATION
 * message to the server. After a fixed one-second wait it stops this plugin's coroutines and
 * reports completion. There is no timeout, so without a connection the plugin never completes.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Services.Utils.Extensions;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class NetInitializeFirstStepPlugin : BaseOrchestratorPlugin, INetInitializeFirstStepPlugin
    {
        [Inject]
        private INetworkService netService;
        [Inject]
        private INetworkMessageService netMessageService;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            coroutineService.StartCoroutine(this, WaitUntilConnected());
        }

        private IEnumerator<float> WaitUntilConnected()
        {

            while (!netService.IsConnected())
            {
                yield return CoroutineUtils.WaitForTheNextFrame();
            }

            
            netMessageService.ClientSendMessageToServer(NetMessageType.CONFIGURATION);

            // Completion follows this fixed wait and does not depend on any reply from the server.
            yield return CoroutineUtils.WaitForSeconds(1);

            Finish();
        }

        private void Finish()
        {
            // Coroutines registered for this plugin are stopped before completion is reported.
            this.coroutineService.StopAllCoroutines(this);
            this.Initialized();
        }

        public override void Dispose()
        {
            this.Disposed();
        }
    }
}
