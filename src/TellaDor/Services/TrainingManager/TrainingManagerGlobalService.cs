/*
 * Loads a training-manager exercise and the data around it. LoadExercise reads a .tm template
 * file, stores it as the current exercise configuration, copies its goals into a list, and adds
 * texts from a matching file in a sibling "locutions" folder to the localization service.
 * SelectTMFile lets the user pick a .tm file, stores its path in a context variable and starts the
 * direct-load FSM. OnServiceFailed has empty accessors, so handlers added to it are dropped.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SFB;
using TellaDor.Configuration;
using TellaDor.Services.Locutions;
using TrainingManager;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerGlobalService : ITrainingManagerGlobalService
    {
        [Inject] protected IConfiguration configuration;
        [Inject] protected IContextService ContextService;
        [Inject] protected ILocalizationService localizationService;

        // Create the game object
        [Inject] protected ProductFsmFactory playmakerFSMGameObject;

        private List<TMGoal> goals = new List<TMGoal>();
        private bool _displayObjectives;

        public string ServiceName
        {
            get { return GetType().ToString(); }
        }

        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed
        {
            // Subscriptions are discarded; this service never reports failure.
            add { }
            remove { }
        }

        /// <summary>
        /// Has no setup work; it marks the service ready and raises OnServiceReady.
        /// </summary>
        public void GlobalInitialization()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
        /// <summary>
        /// The template name is the last path segment split on '\' or '/', with ".tm" removed. For
        /// example, C:\ex\turn.tm gives "turn".
        /// </summary>
        public IExerciseTemplate LoadExercise(string path)
        {
            var _template = ExerciseTemplateDB.LoadExerciseTemplateFile(path, true)
                .GetTemplate(path.Split('\\', '/').Last().Replace(".tm", string.Empty));
            ContextService.CurrentExerciseConfiguration = new ExerciseConfiguration(_template);
            // Each load turns objective display back on.
            _displayObjectives = true;
            LoadGoals(_template);
            LoadLocutions(path);
            return _template;
        }

        private void LoadGoals(ExerciseTemplate _template)
        {
            // Cleared first so goals from a previous exercise never remain; an exercise with null
            // Goals leaves the list empty.
            goals.Clear();

            if (_template.TrainingManagerExercise.Goals == null)
                return;

            foreach (var goal in _template.TrainingManagerExercise.Goals)
            {
                goals.Add(goal);
            }
        }

        public List<TMGoal> GetObjectives()
        {
            // Returns the live list, so later loads or Clear change what callers already hold.
            return goals;
        }

        public void Clear()
        {
            goals.Clear();
        }

        private void LoadLocutions(string path)
        {
            var locutionsFilePath = CalculateLocutionsFilePath(path);
            if (string.IsNullOrEmpty(locutionsFilePath))
                return;
            var xmlText = LoadLocutionsFromFile(locutionsFilePath);
            localizationService.AddText(xmlText.GetLocutionsDictionary());
        }

        /// <summary>
        /// Looks in a subfolder named exactly "locutions" next to the exercise, for files matching
        /// the exercise name followed by anything and ending in "loc". Example: C:\ex\turn.tm gives
        /// the pattern turn*loc in C:\ex\locutions. Only the first file GetFiles returns is used.
        /// When nothing matches, the error is logged and the empty result makes LoadLocutions skip.
        /// </summary>
        protected static string CalculateLocutionsFilePath(string path)
        {
            var pathDir = Path.GetDirectoryName(path);
            var fileName = Path.GetFileNameWithoutExtension(path);

            var locutionDir = new DirectoryInfo(pathDir).GetDirectories().FirstOrDefault(x => x.Name == "locutions");
            var locutionsPath = Directory.GetFiles(locutionDir.FullName, fileName + "*loc");

            if (locutionsPath.Count() > 0)
            {
                return locutionsPath[0];
            }
            Debug.LogError("Unable to find locutions file");
            return string.Empty;
        }

        protected static TMExerciseLocutions LoadLocutionsFromFile(string path)
        {
            TMExerciseLocutions items = new TMExerciseLocutions();
            var file = new FileStream(path, FileMode.Open);
            // DTDs are ignored and no XmlResolver is set, so external references in the file are
            // not fetched.
            var reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
            // The XML root element must be named TMExerciseLocutions.
            var newLocutions = (TMExerciseLocutions)new XmlSerializer(typeof(TMExerciseLocutions), new XmlRootAttribute { ElementName = "TMExerciseLocutions" }).Deserialize(reader);
            file.Close();
            return newLocutions;
        }

        public void SelectTMFile()
        {
            // The browser opens at the root of the drive holding the system folder, such as "C:\".
            string path = Path.GetPathRoot(System.Environment.SystemDirectory);
            var paths = StandaloneFileBrowser.OpenFilePanel("Select Training Manager File", path, new[] { new ExtensionFilter("Training Manager Files", "tm") }, false);

            if (ObjectUtil.IsNotNull(paths) && paths.Length > 0)
            {
                var tmPath = paths[0];
                var tmDirectory = Path.GetDirectoryName(tmPath);

                // When tmPath is absolute, Path.Combine returns it unchanged, so the stored value
                // is the selected file's full path.
                ContextService.SetVariableValue("TMFilePath", Path.Combine(tmDirectory, tmPath));

                PlayMakerFSM[] fsms = playmakerFSMGameObject.CreateSimulatorFsm().GetComponents<PlayMakerFSM>();
                if (ObjectUtil.IsNotNull(fsms))
                    fsms.FirstOrDefault(x => x.FsmName == "TRAINING MANAGER EX DIRECT LOAD")?.SendEvent("gTMExerciseLaunch");
            }
        }

        public bool GetDisplayObjectives()
        {
            return _displayObjectives;
        }

        /// <summary>
        /// Lasts until the next LoadExercise, which sets it back to true.
        /// </summary>
        public void SetDisplayObjectives(bool display)
        {
            _displayObjectives = display;
        }
    }
}
