/*
 * Exercise id, title and description with its template, all settable.
 */
namespace TellaDor
{
    public interface IExerciseConfiguration
    {
        ExerciseTemplate ExerciseTemplate { get; set; }

        string Id { get; set; }

        string Title { get; set; }

        string Description { get; set; }
    }
}
