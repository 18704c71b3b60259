using System.Linq;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The mining operations service with the piece it adds to each cargo dumper (a blank
/// placeholder).
/// </summary>
[ResourceAsset("Mining/MiningOperationsService")]
public class MiningOperationsServicePrefab : IResourceBuilder
{
    public Object Build()
    {
        var service = new GameObject("MiningOperationsService").AddComponent<MiningOperationsService>();
        service.AdditionalNPCPiece = new GameObject("AdditionalNPCPiece");
        return service.gameObject;
    }
}

/// <summary>
/// The quarry scenery's core scene: a deformable terrain of 2 x 2 tiles of 10 m, the unload zone
/// over its middle, the dumpers' lane ending there, the zone around the start where the driver
/// calls a dumper, a spawn point at the start and, where the exercise sounds (not in a replay or
/// at the instructor's station), the quarry's ambience.
/// </summary>
[SceneBuilder("Quarry_Core")]
public class QuarryScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        new GameObject("TSMainManager").AddComponent<TSMainManager>();
        new GameObject("SandZone").AddComponent<DeformableMeshZone>().Id = 1;
        new GameObject("UnloadZone").AddComponent<UnloadZoneDescriptor>().transform.position = new Vector3(10f, 0f, 10f);
        var lane = new TSLaneInfo();
        lane.points = Enumerable.Range(0, 5).Select(i => new TSPoints { point = new Vector3(30f - 5f * i, 0f, 10f), distanceToNextPoint = 5f }).ToArray();
        Object.FindObjectOfType<TSMainManager>().lanes = new[] { lane };
        new GameObject("DumperCallZone").AddComponent<DumperCallZoneDescriptor>();
        new GameObject("SpawnPoint1").AddComponent<SpawnPointDescriptor>();
        var modes = Zenject.ProjectContext.Instance.Container.Resolve<TellaDor.SimulatorModes.ISimulatorModes>();
        if (!modes.IsReplayMode() && !modes.IsInstructorMode())
        {
            var ambience = new GameObject("MinelandAmbience");
            ambience.AddComponent<MultiTag>().tags.Add(Tags.SceneInjectable);
            // Disabled, its Start (which registers it) does not run before the scene's objects are
            // injected; it needs no update, and the scene audio service finds it at load complete.
            ambience.AddComponent<TellaDor.Services.Audio.Managers.MinelandEnvironmentAudioManager>().enabled = false;
        }
    }
}

/// <summary>
/// The cargo dumper's model: a blank body with its cargo box and its dust cloud's pivot.
/// </summary>
[ResourceAsset("Prefabs/DumperModel")]
public class DumperModelPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("DumperModel");
        CRVModelPrefab.Graphics(gameObject);
        gameObject.AddComponent<UnloadZoneContainer>();
        return gameObject;
    }
}
