using System;
using System.Collections.Generic;
using RouteCreator;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds what free routes need in the scene: their settings, node factory and runtime manager.
/// </summary>
public class FreeRoutesInstaller
{
    /// <summary>
    /// The characters a route can carry (option key to prefab name and kind: a vehicle's key is its
    /// traffic vehicle id) and the defaults of a new route.
    /// </summary>
    [Serializable]
    public class FreeRouteSettings
    {
        public Dictionary<string, Tuple<string, AssetType>> characterOptions = new Dictionary<string, Tuple<string, AssetType>>
        {
            { "Pedestrian", Tuple.Create("FreeRoutePedestrian", AssetType.pedrestrian) },
            { "WheelChair", Tuple.Create("FreeRouteWheelChair", AssetType.pedrestrian) },
            { "CRV", Tuple.Create("FreeRouteCRV", AssetType.vehicle) },
            { "Bicycle", Tuple.Create("FreeRouteBicycle", AssetType.vehicle) },
            { "Ball", Tuple.Create("FreeRouteBall", AssetType.ball) }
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

    /// <summary>
    /// Binds the settings, with the forklift among the characters in the LOGSIM product.
    /// </summary>
    public static void Install(DiContainer container)
    {
        var settings = new FreeRouteSettings { wheelChair = (GameObject)Resources.Load(StringUtils.ToBundlePrefabString("FreeRouteWheelChair")) };
        if (container.Resolve<IConfiguration>().TMBaseProduct.Equals("LOGSIM", StringComparison.OrdinalIgnoreCase))
        {
            settings.characterOptions.Add("Forklift", Tuple.Create("FreeRouteForklift", AssetType.logsimVehicle));
        }
        container.Bind<FreeRouteSettings>().FromInstance(settings);
        container.Bind<NodeDefaultSettings>().AsSingle();
        container.Bind<NodeSprites>().AsSingle();
        container.BindFactory<FreeRouteNode, FreeRouteNode.Factory>().FromComponentInNewPrefabResource("RouteCreator/FreeRouteNode");
        container.Bind<FreeRouteRuntimeManager>().FromNewComponentOnNewGameObject().AsSingle();
    }
}
