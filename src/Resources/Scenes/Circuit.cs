using System.Linq;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The circuit scenery's core scene: its flat ground; its lane network of one straight lane, 50 m
/// east of the track and 200 m long; two spawn points, the first at the origin; a traffic cone on
/// the track 60 m ahead of it, shown on the minimap.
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
        BuildLaneAndFirstSpawnPoint();
        new GameObject("SpawnPoint2").AddComponent<SpawnPointDescriptor>().transform.position = new Vector3(0, 0, 50);
        var cone = new GameObject("Cone");
        cone.transform.position = new Vector3(0, 0, 60);
        cone.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.7f, 0.4f);
        cone.AddComponent<MultiTag>().tags.Add(Tags.Cone);
        var coneItem = MiniMapServicePrefab.Item("MM_Cone");
        coneItem.Target = cone.transform;
        cone.AddComponent<PointOfInterestDescriptor>().ItemInfo = coneItem;
    }

    /// <summary>
    /// The lane network of one straight lane, 50 m east of the origin and 200 m long, and the
    /// first spawn point, at the origin.
    /// </summary>
    public static void BuildLaneAndFirstSpawnPoint()
    {
        new GameObject("TSMainManager").AddComponent<TSMainManager>().lanes = new[]
        {
            new TSLaneInfo { points = Enumerable.Range(0, 21).Select(i => new TSPoints { point = new Vector3(50f, 0f, 10f * i), distanceToNextPoint = 10f }).ToArray() }
        };
        new GameObject("SpawnPoint1").AddComponent<SpawnPointDescriptor>();
    }
}
