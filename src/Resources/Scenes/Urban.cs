using UnityEngine.SceneManagement;

/// <summary>
/// The urban scenery's core scene: the circuit's lane network and first spawn point.
/// </summary>
[SceneBuilder("Urban_Core")]
public class UrbanScene : ISceneBuilder
{
    public void Build(Scene scene)
    {
        CircuitScene.BuildLaneAndFirstSpawnPoint();
    }
}
