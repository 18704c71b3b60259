namespace TrainingManager.Exercise
{
    /// <summary>
    /// The goals table of an exercise page.
    /// </summary>
    public static class TableGoals
    {
    }
}
