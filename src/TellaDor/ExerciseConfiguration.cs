namespace TellaDor
{
    /// <summary>
    /// The configuration of an exercise started from a template.
    /// </summary>
    public class ExerciseConfiguration : IExerciseConfiguration
    {
        public ExerciseConfiguration(ExerciseTemplate exerciseTemplate)
        {
            ExerciseTemplate = exerciseTemplate;
        }

        public ExerciseTemplate ExerciseTemplate { get; set; }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
