namespace TellaDor
{
    public interface IExerciseConfiguration
    {
        ExerciseTemplate ExerciseTemplate { get; }
    }

    public class ExerciseTemplate
    {
        public string Scenery;

        public string Title;

        public string Description;
    }
}
