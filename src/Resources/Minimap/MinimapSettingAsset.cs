using TellaDor.Services.SceneryService;
using UnityEngine;

/// <summary>
/// The minimap draws the ground, the traffic and the user's vehicle.
/// </summary>
[ResourceAsset("Settings/MinimapSetting")]
public class MinimapSettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var setting = ScriptableObject.CreateInstance<MinimapSetting>();
        setting.MinimapLayers = LayerMask.GetMask("P_Ground", "P_GroundTerrain", "P_Traffic", "P_UserVehicle");
        return setting;
    }
}
