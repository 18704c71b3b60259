using MojoSharp;
using MojoSharp.SmartObjects;
using TellaDor.Services.TrainingManager;
using UnityEngine;

/// <summary>
/// The Training Manager scene service with its step runner, audio, script machine, the exercise's
/// and user vehicle's smart objects and the prefabs its steps place.
/// </summary>
[ResourceAsset("TrainingManager/TrainingManagerSceneService")]
public class TrainingManagerSceneServicePrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("TrainingManagerSceneService");
        var service = gameObject.AddComponent<TrainingManagerSceneService>();
        TrafficVehicleFactoryServicePrefab.SetField(service, "stepManager", gameObject.AddComponent<TrainingManagerStepManager>());
        TrafficVehicleFactoryServicePrefab.SetField(service, "audioManager", gameObject.AddComponent<TrainingManagerAudioManager>());
        gameObject.AddComponent<MojoManager>();
        gameObject.AddComponent<SmartExercise>();
        gameObject.AddComponent<SmartUserVehicle>();
        var prefabs = gameObject.AddComponent<TrainingManagerScenePrefabs>();
        prefabs.SpawnPointPrefab = new GameObject("SpawnPoint");
        prefabs.SpawnPointPrefab.AddComponent<SmartObject>();
        prefabs.TriggerPrefab = new GameObject("Trigger");
        prefabs.TriggerPrefab.AddComponent<BoxCollider>().isTrigger = true;
        prefabs.TriggerPrefab.AddComponent<SmartTrigger>();
        return gameObject;
    }
}
