using System.Collections.Generic;
using TellaDor.Services.Locutions;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Keeps the exercise open in the editor, its path, and the script files to delete when it is
    /// saved.
    /// </summary>
    public class TrainingManagerEditorGlobalService : ITrainingManagerEditorGlobalService
    {
        [Inject] private ILocalizationService _localization;

        public ExerciseTemplate Exercise { get; set; }
        public string ExercisePath { get; set; }
        public TrainingManagerEditorFreeRouteManager TMFreeRouteManager { get; set; }
        private readonly List<string> _scriptsToRemove = new List<string>();

        public TMExerciseLocution GetLocution(string key)
        {
            return new TMExerciseLocution { key = key, text = _localization.Get(key) };
        }

        public void AddScriptToRemove(string fileName)
        {
            _scriptsToRemove.Add(fileName);
        }
    }
}
