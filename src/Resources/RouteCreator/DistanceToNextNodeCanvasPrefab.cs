using RouteCreator;
using TellaDor.HUD.Prefabs;
using UnityEngine;

/// <summary>
/// The label of a circuit line's last node: the distance to the node being placed.
/// </summary>
[ResourceAsset("RouteCreator/DistanceToNextNodeCanvas")]
public class DistanceToNextNodeCanvasPrefab : IResourceBuilder
{
    public Object Build()
    {
        var canvas = HudPrefabs.Screen<DistanceToNextNodeCanvas>("DistanceToNextNodeCanvas");
        var panel = HudPrefabs.Child(canvas, "DistancePanel").AddComponent<PanelController>();
        canvas._distanceTextField = EditorPrefabs.Label(panel, "Distance");
        return canvas.gameObject;
    }
}
