using System;
using System.Collections.Generic;
using RouteCreator;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds what free routes need in the scene: their settings, node factory and runtime manager.
/// </summary>
public class FreeRoutesInstaller
{
    /// <summary>
    /// The characters a route can carry (option key to prefab name and kind) and the defaults of a
    /// new route.
    /// </summary>
    [Serializable]
    public class FreeRouteSettings
    {
        public Dictionary<string, Tuple<string, AssetType>> characterOptions = new Dictionary<string, Tuple<string, AssetType>>
        {
            { "Pedestrian", Tuple.Create("FreeRoutePedestrian", AssetType.pedrestrian) },
            { "WheelChair", Tuple.Create("FreeRouteWheelChair", AssetType.pedrestrian) }
        };
        public RouteDefaultSettings routeDefaultSettings = new RouteDefaultSettings();
        public GameObject wheelChair;
    }

    [Serializable]
    public class RouteDefaultSettings
    {
        public AssetType FreeRouteEntityType = AssetType.pedrestrian;
        public string baseName = "FreeRoute";
    }

    public static void Install(DiContainer container)
    {
        container.Bind<FreeRouteSettings>().FromInstance(new FreeRouteSettings { wheelChair = (GameObject)Resources.Load(StringUtils.ToBundlePrefabString("FreeRouteWheelChair")) });
        container.Bind<NodeDefaultSettings>().AsSingle();
        container.Bind<NodeSprites>().AsSingle();
        container.BindFactory<FreeRouteNode, FreeRouteNode.Factory>().FromComponentInNewPrefabResource("RouteCreator/FreeRouteNode");
        container.Bind<FreeRouteRuntimeManager>().FromNewComponentOnNewGameObject().AsSingle();
    }
}
