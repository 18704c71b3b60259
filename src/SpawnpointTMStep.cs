/*
 * Registers every spawn point of the exercise with the spawn point service, then creates a scene
 * object for each one from the spawn point prefab, placed and rotated as stored. Each object's
 * scripts are loaded into its SmartObject, which is then added to TmService. GetOrder returns -1,
 * which sets this step apart from steps left at the default 0.
 */
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using TrainingManager;

public class SpawnpointTMStep: BaseTrainingManagerStep
{
    #region VARIABLES
    [Inject] private ISpawnPointService spawnPoints;
    [Inject] private IGameObjectCreationService goCreationService;
    #endregion

    #region INITIALIZING

    public override int GetOrder()
    {
        return -1;
    }

    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // All spawn points are registered before any object is created, so the service knows the
        // full set before the first prefab instance exists.
        Register(exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise);
        Create(exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise);
    }

    private void Register(TmExercise trainingManagerExercise)
    {
        foreach (TMSpawnPoint spawn in trainingManagerExercise.SpawnPoints)
        {
            spawnPoints.RegisterTrainingManagerSpawnPoint(spawn);
        }
    }

    private void Create(TmExercise trainingManagerExercise)
    {
        foreach (TMSpawnPoint spawn in trainingManagerExercise.SpawnPoints)
        {
            GameObject go = goCreationService.Create(TmService.Prefabs.SpawnPointPrefab);
            go.name = spawn.Name;
            go.transform.position = spawn.Position;
            go.transform.eulerAngles = spawn.Angle;

            // The prefab must carry a SmartObject component; it is fetched twice, once to load the
            // scripts and once to register it, and both calls return the same component.
            SmartObject smartSpawnPoint = go.GetComponent<SmartObject>();
            LoadScripts(smartSpawnPoint,spawn.Scripts,null);

            TmService.AddSmartObject(go.GetComponent<SmartObject>());
        }
    }

    public override void Update()
    {
    }

    public override void FinalizeInScene()
    {
    }
    #endregion
}
