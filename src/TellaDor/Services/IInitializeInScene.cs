/*
 * Callback that GlobalOrchestratorFromList runs once, after its last plugin has initialized.
 */
namespace TellaDor.Services
{
    public interface IInitializeInScene
    {
        void InitializeInScene();
    }
}
