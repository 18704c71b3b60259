using TellaDor.Services.SceneryService;
using UnityEngine;
using VehicleFactory;

/// <summary>
/// The scenery's place for unused assets, far below the play area.
/// </summary>
[ResourceAsset("Settings/BasicScenerySetting")]
public class BasicScenerySettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var setting = ScriptableObject.CreateInstance<BasicScenerySetting>();
        setting.unusedAssetsPosition = new Vector3(0f, -1000f, 0f);
        return setting;
    }
}

/// <summary>
/// The traffic spawner settings: one car, a light car (CRV), so the traffic product creates its
/// cars and the crossing entities' pool. The crash and the broken car are blank placeholders.
/// </summary>
[ResourceAsset("Settings/TrafficSetting")]
public class TrafficSettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var setting = ScriptableObject.CreateInstance<TrafficSetting>();
        setting.amount = 1;
        setting.maxDistance = 200f;
        setting.offset = 20f;
        setting.closerRange = 30f;
        setting.refreshTime = 0.5f;
        setting.carsCheckedPerFrame = 10;
        setting.unusedCarsPosition = new Vector3(0f, -1000f, 0f);
        setting.CrashPrefab = Resources.Load<GameObject>("Prefabs/Crash");
        setting.BrokenCarPrefab = Resources.Load<GameObject>("Prefabs/BrokenCar");
        setting.VehiclesIds.Add(new JALTALORTrafficSpawner.AIVehicleProportion { Id = TrafficVehicleInfo.Id.CRV, Proportion = 100 });
        return setting;
    }
}

[ResourceAsset("Prefabs/Crash")]
public class CrashPrefab : IResourceBuilder
{
    public Object Build() => new GameObject("Crash");
}

[ResourceAsset("Prefabs/BrokenCar")]
public class BrokenCarPrefab : IResourceBuilder
{
    public Object Build() => new GameObject("BrokenCar");
}
