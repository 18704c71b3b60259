using TellaDor.Services;
using TrainingManager.Scripting;
using Zenject;

/// <summary>
/// The editor's panel of the exercise's runtime scripts (its start script and the others it runs).
/// </summary>
public class MojoRuntimeController : MojoPanelController
{
    [Inject] private ITrainingManagerEditorGlobalService _exercise;

    public void Restore()
    {
        ReadScripts(_exercise.Exercise.TrainingManagerExercise.RuntimeScripts);
    }

    public void SaveScripts()
    {
        WriteScripts(_exercise.Exercise.TrainingManagerExercise.RuntimeScripts);
    }
}
