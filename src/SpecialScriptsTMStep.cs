/*
 * Loads the exercise's user vehicle scripts into the shared SmartUserVehicle and its runtime
 * scripts into the SmartExercise, both taken from TmService. At finalization it turns off the
 * exercise's per-update execution flag.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TrainingManager;

public class SpecialScriptsTMStep : BaseTrainingManagerStep
{

    #region INITIALIZING
    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // Vehicle scripts are added first; a parse error in one list does not stop the other list
        // from loading, because LoadScripts logs the error and continues.
        LoadVehicleScripts(exerciseConfiguration);
        LoadExerciseScripts(exerciseConfiguration);
    }

    public override void Update()
    {
    }

    public override void FinalizeInScene()
    {
        TmService.SmartExercise.ExerciseUpdateExecute = false;
    }

    private void LoadVehicleScripts(IExerciseConfiguration exerciseConfiguration)
    {
        SmartUserVehicle uvSo = TmService.SmartUserVehicle;
        LoadScripts(uvSo, exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.UserVehicleScripts, null);
    }

    private void LoadExerciseScripts(IExerciseConfiguration exerciseConfiguration)
    {
        SmartExercise exercise = TmService.SmartExercise;
        LoadScripts(exercise, exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.RuntimeScripts, null);
    }
    #endregion

}
