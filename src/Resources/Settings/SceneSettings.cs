using TellaDor.Services;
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
/// The traffic spawner settings: a pool of one light car (CRV), on the road at the full intensity,
/// so the traffic product creates its cars and the crossing entities' pool. The crash, the broken
/// car and the crossing entities (one of each type, crossing at its speed) are blank placeholders.
/// </summary>
[ResourceAsset("Settings/TrafficSetting")]
public class TrafficSettingAsset : IResourceBuilder
{
    public Object Build() => Build(1);

    internal static TrafficSetting Build(int cars)
    {
        var setting = ScriptableObject.CreateInstance<TrafficSetting>();
        setting.totalAmountOfCars = setting.amount = cars;
        setting.maxDistance = 200f;
        setting.offset = 20f;
        setting.closerRange = 30f;
        setting.refreshTime = 0.5f;
        setting.carsCheckedPerFrame = 10;
        setting.unusedCarsPosition = new Vector3(0f, -1000f, 0f);
        setting.CrashPrefab = Resources.Load<GameObject>("Prefabs/Crash");
        setting.BrokenCarPrefab = Resources.Load<GameObject>("Prefabs/BrokenCar");
        foreach (TCrossingEntityType type in System.Enum.GetValues(typeof(TCrossingEntityType)))
        {
            var entity = new GameObject("Crossing" + char.ToUpperInvariant(type.ToString()[0]) + type.ToString().Substring(1));
            entity.AddComponent<CrossingEntityMovement>().Type = type;
            setting.CrossingEntities.Add(entity);
        }
        setting.VehiclesIds.Add(new JALTALORTrafficSpawner.AIVehicleProportion { Id = TrafficVehicleInfo.Id.CRV, Proportion = 100 });
        return setting;
    }
}

/// <summary>
/// The urban scenery's traffic settings: a pool of four light cars, the cars of a traffic jam.
/// </summary>
[ResourceAsset("Settings/URBAN/DEFAULT/TrafficSetting")]
public class UrbanTrafficSettingAsset : IResourceBuilder
{
    public Object Build() => TrafficSettingAsset.Build(4);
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
