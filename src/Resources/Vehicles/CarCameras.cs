using System.Collections.Generic;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The car's eight external camera pivots (one for each of the glasses' buttons): behind, beside,
/// in front of the car and at its corners, a network object that follows the vehicle's graphic.
/// </summary>
[ResourceAsset("Vehicles/CarExternalCameras")]
[ResourceAsset("Vehicles/BusExternalCameras")]
public class CarExternalCameras : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("CarExternalCameras");
        gameObject.AddComponent<NetworkIdentity>();
        gameObject.AddComponent<MultiTag>().tags.Add(Tags.SetParentSync);
        AddPivot(gameObject, "Rear", PIVOT_TYPE.EXTERNAL, new Vector3(0f, 2.5f, -6f));
        AddPivot(gameObject, "Side", PIVOT_TYPE.EXTERNAL, new Vector3(4f, 1.5f, 0f));
        AddPivot(gameObject, "Front", PIVOT_TYPE.EXTERNAL, new Vector3(0f, 2.5f, 6f));
        AddPivot(gameObject, "OtherSide", PIVOT_TYPE.EXTERNAL, new Vector3(-4f, 1.5f, 0f));
        AddPivot(gameObject, "RearRight", PIVOT_TYPE.EXTERNAL, new Vector3(4f, 2.5f, -6f));
        AddPivot(gameObject, "RearLeft", PIVOT_TYPE.EXTERNAL, new Vector3(-4f, 2.5f, -6f));
        AddPivot(gameObject, "FrontRight", PIVOT_TYPE.EXTERNAL, new Vector3(4f, 2.5f, 6f));
        AddPivot(gameObject, "FrontLeft", PIVOT_TYPE.EXTERNAL, new Vector3(-4f, 2.5f, 6f));
        NetAuthorityBehaviour.AddBehaviours(gameObject);
        return gameObject;
    }

    /// <summary>
    /// A pivot child of the given type, with the camera at the offset.
    /// </summary>
    public static Pivot AddPivot(GameObject parent, string id, PIVOT_TYPE type, Vector3 positionOffset)
    {
        var pivotObject = new GameObject(id + "Pivot");
        pivotObject.transform.SetParent(parent.transform, false);
        var pivot = pivotObject.AddComponent<Pivot>();
        pivot.Id = id;
        pivot.Pivots = new List<PivotTypeIsUsed> { new PivotTypeIsUsed(type, true) { positionOffset = positionOffset } };
        return pivot;
    }
}

/// <summary>
/// The default logic camera settings and camera behaviours of the scene.
/// </summary>
[ResourceAsset("Settings/VehicleCameraSettings")]
public class VehicleCameraSettingsAsset : IResourceBuilder
{
    public Object Build()
    {
        var settings = ScriptableObject.CreateInstance<VehicleCameraSettings>();
        foreach (LOGIC_CAMERAS type in System.Enum.GetValues(typeof(LOGIC_CAMERAS)))
        {
            var setting = ScriptableObject.CreateInstance<LogicCameraSetting>();
            setting.name = type + "CameraSetting";
            setting.CameraType = type;
            setting.fieldOfView = type == LOGIC_CAMERAS.EXTERNAL ? 50f : 60f;
            settings.CameraSettings.Add(setting);
        }
        settings.BehaviourData.AddRange(new AbstractCameraBehaviourData[]
        {
            new SimDriverParentTransformBehaviourData(), new ParentTransformBehaviourData(), new VRBehaviourData(), new FollowTransformBehaviourData()
        });
        return settings;
    }
}

/// <summary>
/// No configured camera replaces the vehicle's.
/// </summary>
[ResourceAsset("Settings/LogicCamerasConfigurableSetting")]
public class LogicCamerasConfigurableSettingAsset : IResourceBuilder
{
    public Object Build() => ScriptableObject.CreateInstance<LogicCamerasConfigurableSetting>();
}

[ResourceAsset("Settings/CameraScenerySetting")]
public class CameraScenerySettingAsset : IResourceBuilder
{
    public Object Build() => ScriptableObject.CreateInstance<TellaDor.Services.SceneryService.CameraScenerySetting>();
}

/// <summary>
/// The camera service with its configurator.
/// </summary>
[ResourceAsset("Cameras/AWSCameraService")]
public class AWSCameraServicePrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("AWSCameraService");
        gameObject.AddComponent<TellaDor.Services.AWSCameraService>();
        gameObject.AddComponent<AWSCameraConfigurator>();
        return gameObject;
    }
}
