/*
 * Declares each goal of the exercise template as an objective through TmService when the step
 * initializes. A null goal list is skipped, and Update and FinalizeInScene do nothing.
 */
using TellaDor;
using TrainingManager;

public class GoalsTMStep: BaseTrainingManagerStep
{
    #region INITIALIZING
    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        LoadGoals(exerciseConfiguration);
    }

    public override void Update()
    {
    }

    public override void FinalizeInScene()
    {
    }

    private void LoadGoals(IExerciseConfiguration exerciseConfiguration)
    {
        if (exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Goals == null)
            return;

        foreach (TMGoal goal in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.Goals)
        {
            TmService.DeclareObjective(goal);
        }
    }
    #endregion

}
