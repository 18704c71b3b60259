using TellaDor.Services.EnvironmentService;
using UnityEngine;

/// <summary>
/// The environment installer with the prefabs it binds: the environment services of each kind,
/// the sky (the same on the desktop and in VR), the physics environment and its ground material
/// manager.
/// </summary>
[ResourceAsset("Environment/EnvironmentInstaller")]
public class EnvironmentInstallerPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("EnvironmentInstaller");
        var sky = Resources.Load<GameObject>("Environment/EnviroSky");
        gameObject.AddComponent<EnvironmentInstaller>().environmentSettings = new EnvironmentInstaller.Settings
        {
            _enviroSky = sky,
            _enviroSkyVR = sky,
            environmentService = Prefab<EnvironmentService>().gameObject,
            debugEnvironmentService = Prefab<DebugEnvironmentService>().gameObject,
            tmEnvironmentService = Prefab<TMEnvironmentService>().gameObject,
            physicEnvironmentServicePrefab = Prefab<PhysicEnvironmentService>(),
            extendedGroundManagerPrefab = Prefab<ExtendedGroundMaterialManager>()
        };
        return gameObject;
    }

    private static T Prefab<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
