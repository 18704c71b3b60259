/*
 * Empty marker interface for exercise template types.
 */
namespace TellaDor
{
    public interface IExerciseTemplate
    {
    }
}
