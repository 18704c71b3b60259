using TellaDor.Services.Locutions;

namespace TellaDor.Services
{
    /// <summary>
    /// The exercise open in the Training Manager editor.
    /// </summary>
    public interface ITrainingManagerEditorGlobalService
    {
        ExerciseTemplate Exercise { get; }
        string ExercisePath { get; }
        void AddScriptToRemove(string fileName);
        TMExerciseLocution GetLocution(string key);
    }
}
