using TellaDor.Services.Audio;
using UnityEngine;

/// <summary>
/// The per-vehicle installer with the prefabs it binds: the lights controller, the wipers and the
/// scene audio.
/// </summary>
[ResourceAsset("Vehicles/VehicleAdditionalComponentsInstaller")]
public class VehicleAdditionalComponents : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("VehicleAdditionalComponentsInstaller");
        var installer = gameObject.AddComponent<VehicleAdditionalComponentsInstaller>();
        installer.settings = new VehicleAdditionalComponentsInstaller.Settings
        {
            lightController = Prefab<VehicleLightsController>(),
            wiperManager = Prefab<VehicleWiperManagerAnimation>(),
            sceneAudio = Prefab<SceneAudioService>()
        };
        return gameObject;
    }

    private static GameObject Prefab<T>() where T : Component
    {
        var prefab = new GameObject(typeof(T).Name);
        prefab.AddComponent<T>();
        return prefab;
    }
}
