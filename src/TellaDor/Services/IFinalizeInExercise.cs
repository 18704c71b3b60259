/*
 * Callback that GlobalOrchestratorFromList runs at disposal, before any scene finalization.
 */
namespace TellaDor.Services
{
    public interface IFinalizeInExercise
    {
        void FinalizeInExercise();
    }
}
