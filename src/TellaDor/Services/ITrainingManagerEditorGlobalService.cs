/*
 * Besides the exercise and its path, it exposes data sources and locutions by key, raises an event
 * when a template loads, saves the template and records script file names for removal.
 * ValidateExercise returns an int, and FirstWrongItem takes an error id and returns a string.
 */
using System;
using TellaDor.Services.Locutions;
using TrainingManager;

namespace TellaDor.Services
{
    /// <summary>
    /// The exercise open in the Training Manager editor.
    /// </summary>
    public interface ITrainingManagerEditorGlobalService
    {
        ExerciseTemplate Exercise { get; }
        string ExercisePath { get; }
        DataSources DataSources { get; }
        event Action OnLoadExerciseTemplateSuccess;
        void AddScriptToRemove(string fileName);
        TMExerciseLocution GetLocution(string key);
        void SaveExerciseTemplate();
        int ValidateExercise();
        string FirstWrongItem(int errorId);
    }
}
