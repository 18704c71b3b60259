/*
 * Callback that GlobalOrchestratorFromList runs at disposal, after exercise finalization.
 */
namespace TellaDor.Services
{
    public interface IFinalizeInScene
    {
        void FinalizeInScene();
    }
}
