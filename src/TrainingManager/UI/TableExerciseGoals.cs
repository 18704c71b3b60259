namespace TrainingManager.UI
{
    /// <summary>
    /// The table of the exercise's goals, each with how many times it must be reached.
    /// </summary>
    public class TableExerciseGoals : ListViewGoals
    {
        protected override string ItemText(TMGoal item)
        {
            return item.Alias + " x" + item.Repetitions;
        }
    }
}
