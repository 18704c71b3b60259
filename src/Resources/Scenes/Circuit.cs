using TellaDor.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The circuit scenery's core scene: its lane network has no lanes; two spawn points, the first at
/// the origin; a traffic cone on the track 60 m ahead of it, shown on the minimap.
/// </summary>
[SceneBuilder("Circuit_Core")]
public class CircuitScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        new GameObject("TSMainManager").AddComponent<TSMainManager>();
        new GameObject("SpawnPoint1").AddComponent<SpawnPointDescriptor>();
        new GameObject("SpawnPoint2").AddComponent<SpawnPointDescriptor>().transform.position = new Vector3(0, 0, 50);
        var cone = new GameObject("Cone");
        cone.transform.position = new Vector3(0, 0, 60);
        cone.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.7f, 0.4f);
        cone.AddComponent<MultiTag>().tags.Add(Tags.Cone);
        var coneItem = MiniMapServicePrefab.Item("MM_Cone");
        coneItem.Target = cone.transform;
        cone.AddComponent<PointOfInterestDescriptor>().ItemInfo = coneItem;
    }
}
