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
/// The quarry scenery's core scene: an empty lane network, a deformable terrain of 2 x 2 tiles of
/// 10 m and the unload zone over its middle.
/// </summary>
[SceneBuilder("Quarry_Core")]
public class QuarryScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        new GameObject("TSMainManager").AddComponent<TSMainManager>();
        new GameObject("SandZone").AddComponent<DeformableMeshZone>().Id = 1;
        new GameObject("UnloadZone").AddComponent<UnloadZoneDescriptor>().transform.position = new Vector3(10f, 0f, 10f);
    }
}
