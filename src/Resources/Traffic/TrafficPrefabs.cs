using System.Collections.Generic;
using System.Reflection;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;
using UnityEngine;
using VehicleFactory;

/// <summary>
/// The traffic vehicles the factory service assembles, each from its root, physics and model pieces:
/// the light car, the dumper and the ambulance.
/// </summary>
[ResourceAsset("Traffic/TrafficVehicleFactoryService")]
public class TrafficVehicleFactoryServicePrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("TrafficVehicleFactoryService");
        var service = gameObject.AddComponent<TrafficVehicleFactoryService>();
        var crv = new TrafficVehiclePieceCollection();
        SetField(crv, "_id", TrafficVehicleInfo.Id.CRV);
        SetField(crv, "_rootPrefab", new VehiclePiece { prefabName = "CRVRoot" });
        SetField(crv, "_physicsPrefab", new VehiclePiece { prefabName = "CRVPhysics" });
        SetField(crv, "_model3DPrefab", new VehiclePiece { prefabName = "CRVModel" });
        var dumper = new TrafficVehiclePieceCollection();
        SetField(dumper, "_id", TrafficVehicleInfo.Id.Dumper);
        SetField(dumper, "_rootPrefab", new VehiclePiece { prefabName = "CRVRoot" });
        SetField(dumper, "_physicsPrefab", new VehiclePiece { prefabName = "CRVPhysics" });
        SetField(dumper, "_model3DPrefab", new VehiclePiece { prefabName = "DumperModel" });
        var ambulance = new TrafficVehiclePieceCollection();
        SetField(ambulance, "_id", TrafficVehicleInfo.Id.Ambulance);
        SetField(ambulance, "_rootPrefab", new VehiclePiece { prefabName = "AmbulanceRoot" });
        SetField(ambulance, "_physicsPrefab", new VehiclePiece { prefabName = "CRVPhysics" });
        SetField(ambulance, "_model3DPrefab", new VehiclePiece { prefabName = "CRVModel" });
        SetField(service, "_trafficvehicles", new List<TrafficVehiclePieceCollection> { crv, dumper, ambulance });
        return gameObject;
    }

    /// <summary>
    /// Sets a serialized field as the saved prefab holds it.
    /// </summary>
    internal static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

/// <summary>
/// The components that follow the user vehicle on the lanes.
/// </summary>
[ResourceAsset("Traffic/PlayerFinder")]
public class PlayerFinderPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("PlayerFinder");
        gameObject.AddComponent<JALTALORTrafficPlayerFinder>();
        gameObject.AddComponent<JALTALORPlayerReservePoints>();
        return gameObject;
    }
}

/// <summary>
/// The light car: driver, route, body and its rigidbody (moved by its driver) on the root.
/// </summary>
[ResourceAsset("Prefabs/CRVRoot")]
public class CRVRootPrefab : IResourceBuilder
{
    public Object Build() => Root("CRVRoot");

    internal static GameObject Root(string name)
    {
        var gameObject = new GameObject(name);
        var ai = gameObject.AddComponent<JALTALORTrafficAI>();
        ai.frontWheels = new Transform[2];
        gameObject.AddComponent<JALTALORTrafficNavigator>();
        gameObject.AddComponent<JALTALORTrafficSimpleCar>();
        gameObject.AddComponent<TrafficParticleEmmiter>();
        gameObject.AddComponent<Rigidbody>().isKinematic = true;
        return gameObject;
    }
}

/// <summary>
/// The ambulance: a light car's root tagged as an emergency vehicle.
/// </summary>
[ResourceAsset("Prefabs/AmbulanceRoot")]
public class AmbulanceRootPrefab : IResourceBuilder
{
    public Object Build()
    {
        GameObject gameObject = CRVRootPrefab.Root("AmbulanceRoot");
        gameObject.AddComponent<MultiTag>().tags.Add(Tags.Emergency);
        return gameObject;
    }
}

/// <summary>
/// The light car's body collider, 2 x 1.5 x 4 m, and its four wheels.
/// </summary>
[ResourceAsset("Prefabs/CRVPhysics")]
public class CRVPhysicsPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("CRVPhysics");
        var descriptor = gameObject.AddComponent<JALTALORTrafficVehiclePhysicsDescriptor>();
        var collider = gameObject.AddComponent<BoxCollider>();
        collider.size = new Vector3(2f, 1.5f, 4f);
        descriptor.VehicleCollider = collider;
        for (int i = 0; i < 4; i++)
        {
            var wheel = new GameObject("Wheel" + i).AddComponent<JALTALORTrafficSimpleCar_Wheel>();
            wheel.transform.SetParent(gameObject.transform, false);
            (i < 2 ? descriptor.FrontWheels : descriptor.BackWheels).Add(wheel);
        }
        return gameObject;
    }
}

/// <summary>
/// The light car's model: a blank body with the pivots of its minimap icon, dust cloud and dip light.
/// </summary>
[ResourceAsset("Prefabs/CRVModel")]
public class CRVModelPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("CRVModel");
        Graphics(gameObject);
        return gameObject;
    }

    /// <summary>
    /// The graphics descriptor of a traffic vehicle's model: a blank minimap icon above it, the dust
    /// cloud raised behind it and the dip light ahead of it.
    /// </summary>
    internal static JALTALORTrafficVehicleGraphicsDescriptor Graphics(GameObject model)
    {
        var graphics = model.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        graphics.MinimapIcon = new GameObject("MinimapIcon");
        graphics.MinimapIconPivot = Pivot(model, "MinimapIconPivot", new Vector3(0f, 3f, 0f));
        graphics.DustParticleSystem = new GameObject("DustParticles").AddComponent<ParticleSystem>();
        graphics.DustParticleSystemPivot = Pivot(model, "DustPivot", new Vector3(0f, 0f, -2f));
        graphics.DipLight = new GameObject("DipLight").AddComponent<Light>();
        graphics.DipLightPivot = Pivot(model, "DipLightPivot", new Vector3(0f, 0.7f, 2f));
        return graphics;
    }

    private static Transform Pivot(GameObject model, string name, Vector3 position)
    {
        var pivot = TellaDor.HUD.Prefabs.HudPrefabs.Child(model.transform, name).transform;
        pivot.localPosition = position;
        return pivot;
    }
}
