/*
 * Service tied to a scene: initialized with the exercise configuration, told when the exercise
 * ends, then finalized.
 */
namespace TellaDor.Services
{
    public interface ISceneService : IService
    {
        void InitializeInScene(IExerciseConfiguration exerciseConfiguration);

        void OnExerciseEndInScene();

        void FinalizeInScene();
    }
}
