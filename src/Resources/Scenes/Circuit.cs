using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The circuit scenery's core scene: its lane network has no lanes.
/// </summary>
[SceneBuilder("Circuit_Core")]
public class CircuitScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        new GameObject("TSMainManager").AddComponent<TSMainManager>();
    }
}
