/*
 * The orchestrator as seen by other code: readiness, load progress with a name and a fraction,
 * load completion, registration of scene and exercise callbacks, and a reboot request.
 */
using System;

namespace TellaDor.Services
{
    public interface IOrchestrator
    {
        bool OrchestratorReady { get; }

        event Action OnLoadComplete;

        event Action<string, float> OnLoadProgress;

        void SubscribeInitializeInScene(IInitializeInScene subscriber);

        void SubscribeFinalizeInScene(IFinalizeInScene subscriber);

        void SubscribeFinalizeInExercise(IFinalizeInExercise subscriber);

        void InvokeReboot();
    }
}
