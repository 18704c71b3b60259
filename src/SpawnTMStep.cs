/*
 * Spawns the user vehicle at the exercise's first spawn point marked as initial, using that
 * point's stored Euler angles for the rotation. Without such a point it falls back to the spawn
 * point service's default, but only when the context variable "ExerciseType" reads true; otherwise
 * no spawn is requested.
 */
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using TrainingManager;

public class SpawnTMStep : BaseTrainingManagerStep
{
    #region VARIABLES

    [Zenject.Inject] private IVehicleSpawnerService vehicleSpawner;
    [Zenject.Inject] private ISpawnPointService spawnpointService;
    [Zenject.Inject] private IContextService contextService;
    #endregion

    #region INITIALIZING

    public override void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        SpawnVehicle(exerciseConfiguration);
    }

    public override void Update()
    {
    }

    public override void FinalizeInScene()
    {
    }

    private void SpawnVehicle(IExerciseConfiguration exerciseConfiguration)
    {
        foreach (TMSpawnPoint spawnpoint in exerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.SpawnPoints)
        {
            // Only the first initial point in list order is used; the return skips any later ones
            // and the fallback.
            if (spawnpoint.InitialSpawnPoint)
            {
                vehicleSpawner.RequestSpawnAt(spawnpoint.Position, Quaternion.Euler(spawnpoint.Angle));
                return;
            }
        }
        if (contextService.GetVariableValue<bool>("ExerciseType")) {
            // The fallback logs an error, then spawns at the default point's transform position
            // and rotation.
            Debug.LogError("Initial spawn point not found. Spawning vehicle to default spawn point.");
            SpawnVehicleToDefault();
        }
    }
    
    private void SpawnVehicleToDefault()
    {
        SpawnPointDescriptor spawnPoint = spawnpointService.GetSpawnPointDefault();
        vehicleSpawner.RequestSpawnAt(spawnPoint.transform.position, spawnPoint.transform.rotation);
    }
    #endregion
}
