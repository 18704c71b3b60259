namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Runs the set-up steps of a Training Manager exercise.
    /// </summary>
    public interface ITrainingManagerStepManager
    {
    }
}
