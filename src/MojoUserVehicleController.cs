using TellaDor.Services;
using TrainingManager.Scripting;
using Zenject;

/// <summary>
/// The editor's panel of the user vehicle's scripts.
/// </summary>
public class MojoUserVehicleController : MojoPanelController
{
    [Inject] private ITrainingManagerEditorGlobalService _exercise;

    public void Restore()
    {
        ReadScripts(_exercise.Exercise.TrainingManagerExercise.UserVehicleScripts);
    }

    public void SaveScripts()
    {
        WriteScripts(_exercise.Exercise.TrainingManagerExercise.UserVehicleScripts);
    }
}
