using minimap;
using TellaDor.HUD.Prefabs;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The minimap service with the minimap it creates (the map and its camera) and the icons of the
/// instructor's and the student's vehicles.
/// </summary>
[ResourceAsset("Minimap/MiniMapService")]
public class MiniMapServicePrefab : IResourceBuilder
{
    public Object Build()
    {
        var service = new GameObject("MiniMapService").AddComponent<MiniMapService>();
        var minimap = new GameObject("Minimap");
        new GameObject("LogicMinimap", typeof(LogicMinimap)).transform.SetParent(minimap.transform, false);
        var camera = new GameObject("MinimapCamera").AddComponent<Camera>();
        camera.transform.SetParent(minimap.transform.GetChild(0), false);
        minimap.GetComponentInChildren<LogicMinimap>().MinimapCamera = camera;
        HudPrefabs.Serialized(service, "_miniMapPrefab", minimap);
        HudPrefabs.Serialized(service, "_playerIcon", Item("MM_Player"));
        HudPrefabs.Serialized(service, "_instructorIcon", Item("MM_Instructor"));
        return service.gameObject;
    }

    public static bl_MMItemInfo Item(string icon)
    {
        return new bl_MMItemInfo { Icon = Resources.Load<Sprite>("Minimap/" + icon) };
    }
}
