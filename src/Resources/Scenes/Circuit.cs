using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The circuit scenery's core scene: its flat ground, a lane network with no lanes and two spawn
/// points, the first at the origin.
/// </summary>
[SceneBuilder("Circuit_Core")]
public class CircuitScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        var ground = new GameObject("Ground").AddComponent<BoxCollider>();
        ground.center = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(1000, 1, 1000);
        ground.gameObject.isStatic = true;
        ground.gameObject.layer = LayerMask.NameToLayer("P_Ground");
        new GameObject("TSMainManager").AddComponent<TSMainManager>();
        new GameObject("SpawnPoint1").AddComponent<SpawnPointDescriptor>();
        new GameObject("SpawnPoint2").AddComponent<SpawnPointDescriptor>().transform.position = new Vector3(0, 0, 50);
    }
}
