/*
 * Serves as the scene-level entry point of the training manager. It gathers the MojoManager, smart
 * exercise, smart user vehicle and prefab components from its own GameObject, creates the exercise
 * steps through the step manager and reports itself ready. It starts the exercise when the
 * orchestrator finishes loading and a context flag says so, or on Reboot. Other code uses it to
 * reach objectives, steps, audio clips and per-exercise asset folders under StreamingAssets.
 * FinalizeInScene removes the load subscription and shuts down steps, locutions and audio.
 */
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Video;
using Zenject;
using MojoSharp;
using TellaDor.Services.Locutions;
using MojoSharp.SmartObjects;
using TrainingManager;
using System.Collections.Generic;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerSceneService : MonoBehaviour , ITrainingManagerSceneService
    {
        [Inject]
        private IOrchestrator orchestrator;

        [Inject]
        private IContextService context;

        [Inject]
        private IGlobalLocutionService locutionService;

        /// <summary>
        /// Optional binding that may be null, so it is only used with a null check.
        /// </summary>
        [InjectOptional]
        private ITrainingManagerGlobalService tmGlobalService;

        private IExerciseConfiguration exercise;
        private MojoManager mojoManager;
        private VideoClip exerciseVideo;

        [SerializeField]
        private TrainingManagerStepManager stepManager;
        [SerializeField]
        private TrainingManagerAudioManager audioManager;

        #region ISceneService & IService Imports
        /// <summary>
        /// Type.ToString gives the full name of the concrete type, namespace included.
        /// </summary>
        public string ServiceName { get { return this.GetType().ToString(); } }
        public bool IsServiceReady { get; private set; }
        #endregion
        #region NavigationSystem Variables
        public delegate void SetNavigationSystemActive(GameObject target);
        public delegate void StopNavigationSystem();

        [HideInInspector]
        public TellaDor.HUD.HCOM_IG_NavigationSystem navSysHudController;
        [HideInInspector]
        public bool _isNavigationSystemActive = false;
        public SetNavigationSystemActive setNavigationSystemActive;
        public StopNavigationSystem stopNavigationSystem;

        #endregion

        public event System.Action OnExerciseEnded;
        public event ServiceReady OnServiceReady;
        /// <summary>
        /// The empty accessors discard handlers, so subscribers to this event are never stored or
        /// called.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed
        {
            add { } //no-op
            remove { } //no-op
        }

        public SmartExercise SmartExercise { get; private set; }
        public SmartUserVehicle SmartUserVehicle { get; private set; }
        public TrainingManagerScenePrefabs Prefabs { get; private set; }

        public MojoManager MojoManager
        {
            get { return mojoManager; }
        }

        /// <summary>
        /// The dictionary itself is returned, so callers that add or remove entries change the
        /// shared collection.
        /// </summary>
        public Dictionary<string, GameObject> SceneTMPallets
        {
            get { return _sceneTMPallets; }    
        }

        #region ISceneService implementation
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // Subscribed so the load-complete callback can start the exercise; FinalizeInScene
            // removes it.
            orchestrator.OnLoadComplete += OnLoadCompleted;

            exercise = exerciseConfiguration;
            // These come from components on the same GameObject. The objective and smart-object
            // methods need mojoManager, so they work only after this call.
            mojoManager = GetComponent<MojoManager>();
            SmartExercise = GetComponent<SmartExercise>();
            SmartUserVehicle = GetComponent<SmartUserVehicle>();
            Prefabs = GetComponent<TrainingManagerScenePrefabs>();

            audioManager.EnableAudioSource(true);

            // Steps are created, injected and initialized here, before the service reports ready.
            stepManager.Init(exerciseConfiguration);

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        #endregion
        #region Public methods
        private void OnLoadCompleted()
        {
            // The context variable is read as a bool, and the exercise starts automatically only
            // when it is true.
            bool testExercise =  context.GetVariableValue<bool>("ExerciseType");
            if (testExercise)
            {
                StartExercise();
            }
        }

        public void Reboot()
        {
            // The orchestrator reboot runs first, then the smart exercise is started again.
            orchestrator.InvokeReboot();
            StartExercise();
        }

        private void StartExercise()
        {
            SmartExercise.OnStart();
        }

        public void FinalizeInScene()
        {
            orchestrator.OnLoadComplete -= OnLoadCompleted;
            stepManager.FinalizeInScene();

            locutionService.ClearLocutions();
            tmGlobalService?.Clear();

            audioManager.EnableAudioSource(false);
        }

        public void OnExerciseEndInScene()
        {
            locutionService.Stop();
        }

        public void EndExercise()
        {
            OnExerciseEnded?.Invoke();
        }

        public void AddSmartObject(SmartObject smartGo)
        {
            mojoManager.Context.AddSmartObject(smartGo);
            
        }

        public void DeclareObjective(TMGoal goal)
        {
            // The goal's alias names the objective and is declared with its repetition count;
            // GetObjective later reads the same alias.
            mojoManager.Context.Objectives.Declare(goal.Alias, goal.Repetitions);
        }

        public MojoSharp.Context.Objective GetObjective(TMGoal goal)
        {
            return mojoManager.Context.Objectives.GetValue(goal.Alias);
        }

        /// <summary>
        /// Returns only the last folder of the exercise file's directory, split on slashes; for
        /// a path like "C:\\Ex\\Lesson1\\tm.xml" it gives "Lesson1".
        /// </summary>
        public string GetExerciseFolder()
        {
            return Path.GetDirectoryName(context.GetVariableValue<string>("TMFilePath")).Split('\\', '/').Last();
        }

        public string VideoPathRoot()
        {
            return "File://" + Application.streamingAssetsPath + "/TrainingManager/" + GetExerciseFolder() + "/videos"; ;
        }

        public string GifPathRoot()
        {
            return Application.streamingAssetsPath + "/TrainingManager/" + GetExerciseFolder() + "/gif";
        }

        public string AudioPathRoot()
        {
            return Application.streamingAssetsPath + "/TrainingManager/" + GetExerciseFolder() + "/audio";
        }

        public T GetStep<T>() where T : BaseTrainingManagerStep
        {
            // Returns null when no step of exactly type T was added for this exercise.
            return stepManager.GetStep<T>();
        }

        public void PlayAudioClip(string id)
        {
            audioManager.PlayAudioClip(id);
        }

        public void LoadAudioClip(string id, string path)
        {
            audioManager.LoadAudioClip(id, path);
        }

        private Dictionary<string, GameObject> _sceneTMPallets = new Dictionary<string, GameObject>();
        #endregion
    }
}
