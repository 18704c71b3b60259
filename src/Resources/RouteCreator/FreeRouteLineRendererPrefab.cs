using RouteCreator;
using UnityEngine;

/// <summary>
/// The line a free route is drawn with in the editor, clicked on to insert a node.
/// </summary>
[ResourceAsset("Prefabs/FreeRouteLineRenderer")]
public class FreeRouteLineRendererPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("FreeRouteLineRenderer");
        var line = gameObject.AddComponent<FreeRouteLineRenderer>();
        line._unityEngineLineRender = gameObject.AddComponent<LineRenderer>();
        line._meshCollider = gameObject.AddComponent<MeshCollider>();
        return gameObject;
    }
}
