using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TellaDor.Configuration;
using TellaDor.Services.Locutions;
using TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Keeps the exercise open in the editor, its path, its texts and the script files to delete
    /// when it is saved; validates it and saves it as a template file with its locutions beside it.
    /// </summary>
    public class TrainingManagerEditorGlobalService : TrainingManagerGlobalService, ITrainingManagerEditorGlobalService
    {
        public ExerciseTemplate Exercise { get; set; }
        /// <summary>
        /// The folder that holds the exercise's file.
        /// </summary>
        public string ExercisePath { get; set; }
        public TrainingManagerEditorFreeRouteManager TMFreeRouteManager { get; set; }
        public ILocalizationService Localization => localizationService;
        public DataSources DataSources { get; } = new DataSources();
        public TMSpawnPointsManager TMSpawnPointsManager { get; private set; }
        public TMGoalsManager TMGoalsManager { get; private set; }

        public event Action OnLoadExerciseTemplateSuccess;

        private readonly List<string> _scriptsToRemove = new List<string>();
        private TMExerciseLocutions _locutions = new TMExerciseLocutions();
        private string _file;

        [Inject]
        private void Construct()
        {
            DataSources.Initialize(configuration, localizationService);
        }

        public static string SystemExercisePath()
        {
            return Path.Combine(Application.streamingAssetsPath, "TrainingManager");
        }

        /// <summary>
        /// Opens the exercise of the file, or a new one for the scenario when the file does not
        /// exist yet; the exercise takes the file's name as its id.
        /// </summary>
        public void LoadExerciseTemplate(string path)
        {
            if (File.Exists(path))
            {
                Exercise = (ExerciseTemplate)LoadExercise(path);
                var locutionsFilePath = CalculateLocutionsFilePath(path);
                _locutions = string.IsNullOrEmpty(locutionsFilePath) ? new TMExerciseLocutions() : LoadLocutionsFromFile(locutionsFilePath);
            }
            else
            {
                var id = Path.GetFileNameWithoutExtension(path);
                Exercise = new ExerciseTemplate { Id = id, Scenery = ContextService.GetVariableValue<string>("SCENARIO"), Title = id + "_title", TrainingManagerExercise = new TmExercise { Product = configuration.TMBaseProduct } };
                Exercise.Parameters.Add(new ExerciseTemplateParameter { key = "SCENARIO", value = Exercise.Scenery });
                ContextService.CurrentExerciseConfiguration = new ExerciseConfiguration(Exercise);
                _locutions = new TMExerciseLocutions();
                AddOrModifyExerciseLocution(Exercise.Title, id, false);
            }
            ExercisePath = Path.GetDirectoryName(path);
            _file = path;
            _scriptsToRemove.Clear();
            Exercise.TrainingManagerExercise.Goals = Exercise.TrainingManagerExercise.Goals ?? new List<TMGoal>();
            TMSpawnPointsManager = new TMSpawnPointsManager(Exercise.TrainingManagerExercise.SpawnPoints);
            TMGoalsManager = new TMGoalsManager(Exercise.TrainingManagerExercise.Goals);
            OnLoadExerciseTemplateSuccess?.Invoke();
        }

        public TMExerciseLocution GetLocution(string key)
        {
            return new TMExerciseLocution { key = key, Text = localizationService.Get(key) };
        }

        /// <summary>
        /// Sets the text of an exercise locution (a goal's text when it names a goal, the goals
        /// table then taken into the exercise), adding it when the exercise has none of that key.
        /// </summary>
        public void AddOrModifyExerciseLocution(string key, string text, bool isGoal)
        {
            if (isGoal)
            {
                TakeTableGoals();
            }
            var locution = _locutions.Locutions.FirstOrDefault(l => l.key == key);
            if (locution == null)
            {
                _locutions.Locutions.Add(new TMExerciseLocution { key = key, Text = text });
            }
            else
            {
                locution.Text = text;
            }
            localizationService.AddText(new Dictionary<string, string> { { key, text } });
        }

        /// <summary>
        /// The exercise's goals become those of the editor's goals table, where goals are chosen,
        /// deleted and counted.
        /// </summary>
        private void TakeTableGoals()
        {
            if (DataSources.SelectedGoals != null)
            {
                var goals = Exercise.TrainingManagerExercise.Goals;
                goals.Clear();
                goals.AddRange(DataSources.SelectedGoals);
            }
        }

        public void LocalizeGoals(List<TMGoal> goals)
        {
            goals.ForEach(goal => goal.Text = localizationService.Get(goal.Alias));
        }

        public void AddScriptToRemove(string fileName)
        {
            _scriptsToRemove.Add(fileName);
        }

        /// <summary>
        /// Copies a file the exercise uses into its folder ("images" or "videos"), replacing one of
        /// the same name when asked to.
        /// </summary>
        public void CopyResource(string path, ResourceType type, bool overwrite)
        {
            var folder = Path.Combine(ExercisePath, type == ResourceType.Image ? "images" : "videos");
            Directory.CreateDirectory(folder);
            File.Copy(path, Path.Combine(folder, Path.GetFileName(path)), overwrite);
        }

        /// <summary>
        /// 0 when the exercise can be played, else the id of the first rule it breaks: 16 with no
        /// spawn point, 19, 20 and 21 with a trigger, a spawn point or a pallet whose script file
        /// is missing, 22 with no goal, then the free routes' rules (14 with two of one name, 23
        /// with a script that does not compile).
        /// </summary>
        public int ValidateExercise()
        {
            TakeTableGoals();
            var exercise = Exercise.TrainingManagerExercise;
            if (exercise.SpawnPoints.Count == 0)
            {
                return 16;
            }
            for (int errorId = 19; errorId <= 21; errorId++)
            {
                if (FirstItemWithMissingScript(errorId) != null)
                {
                    return errorId;
                }
            }
            return exercise.Goals.Count == 0 ? 22 : TMFreeRouteManager.Validate();
        }

        public string FirstWrongItem(int errorId)
        {
            return errorId == 23 ? TMFreeRouteManager.FirstWrongItem() : FirstItemWithMissingScript(errorId) ?? string.Empty;
        }

        /// <summary>
        /// The name of the first trigger (19), spawn point (20) or pallet (21) with a script whose
        /// file is not in the exercise's scripts folder.
        /// </summary>
        private string FirstItemWithMissingScript(int errorId)
        {
            var exercise = Exercise.TrainingManagerExercise;
            var items = errorId == 19 ? exercise.Triggers.Select(t => (t.Name, t.Scripts))
                : errorId == 20 ? exercise.SpawnPoints.Select(s => (s.Name, s.Scripts))
                : exercise.Pallets.Select(p => (p.Name, p.Scripts));
            var scripts = Path.Combine(ExercisePath, "scripts");
            return items.FirstOrDefault(i => i.Scripts.Any(s => !File.Exists(Path.Combine(scripts, s.FileName)))).Name;
        }

        /// <summary>
        /// Writes the exercise's template file and its locutions file, and deletes the scripts
        /// removed from it.
        /// </summary>
        public void SaveExerciseTemplate()
        {
            TakeTableGoals();
            var folder = ExercisePath;
            Directory.CreateDirectory(Path.Combine(folder, "scripts"));
            Directory.CreateDirectory(Path.Combine(folder, "locutions"));
            using (var writer = new StreamWriter(_file))
            {
                new XmlSerializer(typeof(ExerciseTemplateDB)).Serialize(writer, new ExerciseTemplateDB { Templates = { Exercise } });
            }
            using (var writer = new StreamWriter(Path.Combine(folder, "locutions", Exercise.Id + "_en.loc")))
            {
                new XmlSerializer(typeof(TMExerciseLocutions), new XmlRootAttribute("TMExerciseLocutions")).Serialize(writer, _locutions);
            }
            _scriptsToRemove.ForEach(file => File.Delete(Path.Combine(folder, "scripts", file)));
            _scriptsToRemove.Clear();
            Debug.Log("Training Manager: exercise saved to " + _file);
        }
    }
}
