using System.Linq;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

/// <summary>
/// The environment presets: the hour of each daytime.
/// </summary>
[ResourceAsset("Settings/EnvironmentSetting")]
public class EnvironmentSettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var setting = ScriptableObject.CreateInstance<EnvironmentSetting>();
        var daytime = new DaytimeModifier();
        daytime.Dictionary[EnvironmentParams.TDaytime.DAWN] = new DaytimeModifier.Daytime { DaytimeHour = 7f };
        daytime.Dictionary[EnvironmentParams.TDaytime.DAY] = new DaytimeModifier.Daytime { DaytimeHour = 12f };
        daytime.Dictionary[EnvironmentParams.TDaytime.DUSK] = new DaytimeModifier.Daytime { DaytimeHour = 19.5f };
        daytime.Dictionary[EnvironmentParams.TDaytime.NIGHT] = new DaytimeModifier.Daytime { DaytimeHour = 23f };
        setting.Setting[EnvironmentParams.TModifiers.DAYTIME] = daytime;
        return setting;
    }
}

/// <summary>
/// The sky's weather preset for each weather and intensity, named by them; rain, hail and snow
/// fall as particles, and heavy rain and hail bring lightning.
/// </summary>
[ResourceAsset("Settings/EnviroSkySetting")]
public class EnviroSkySettingAsset : IResourceBuilder
{
    public Object Build()
    {
        var setting = ScriptableObject.CreateInstance<EnviroSkySetting>();
        foreach (var entry in setting.Setting)
        {
            var preset = ScriptableObject.CreateInstance<EnviroWeatherPreset>();
            preset.Name = entry.Key.Id;
            preset.isLightningStorm = entry.Key.Intensity == EnvironmentParams.TIntensity.HIGH
                && (entry.Key.Weather == EnvironmentParams.TWeather.RAINY || entry.Key.Weather == EnvironmentParams.TWeather.HAIL);
            var particles = Resources.Load<GameObject>("Environment/" + entry.Key.Weather + "Particles");
            if (particles != null)
            {
                preset.effectSystems.Add(new EnviroWeatherEffects { prefab = particles });
            }
            entry.Value.WeatherPreset = preset;
            entry.Value.LightShaftSettings.intensity = entry.Key.Weather == EnvironmentParams.TWeather.SUNNY ? 1f : 0.3f;
        }
        return setting;
    }
}

/// <summary>
/// The particles of rain, hail and snow.
/// </summary>
[ResourceAsset("Environment/RAINYParticles")]
[ResourceAsset("Environment/HAILParticles")]
[ResourceAsset("Environment/SNOWParticles")]
public class WeatherParticlesPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("WeatherParticles");
        var particles = gameObject.AddComponent<ParticleSystem>().main;
        particles.startLifetime = new ParticleSystem.MinMaxCurve { constant = 2f };
        return gameObject;
    }
}

/// <summary>
/// The sky: its manager with the sun and the wind, the HD and lite skies with their effects
/// holders, and the presets of the sky setting.
/// </summary>
[ResourceAsset("Environment/EnviroSky")]
public class EnviroSkyPrefab : IResourceBuilder
{
    public Object Build()
    {
        var gameObject = new GameObject("EnviroSky");
        var manager = gameObject.AddComponent<EnviroSkyMgr>();
        manager.Components.DirectLight = Child(gameObject, "DirectionalLight").gameObject.AddComponent<Light>().transform;
        manager.Components.windZone = Child(gameObject, "WindZone").gameObject.AddComponent<WindZone>();
        manager.enviroHDInstance = Sky<EnviroSky>(gameObject, "EnviroSkyHD");
        manager.enviroLWInstance = Sky<EnviroSkyLite>(gameObject, "EnviroSkyLite");
        manager.weatherPresets = Resources.Load<EnviroSkySetting>("Settings/EnviroSkySetting").Setting.Values.Select(m => m.WeatherPreset).ToList();
        return gameObject;
    }

    private static T Sky<T>(GameObject parent, string name) where T : EnviroSkyBase
    {
        var sky = Child(parent, name).gameObject.AddComponent<T>();
        sky.EffectsHolder = Child(sky.gameObject, "EffectsHolder").gameObject;
        Child(sky.EffectsHolder, "VFX");
        return sky;
    }

    private static Transform Child(GameObject parent, string name)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent.transform, false);
        return child;
    }
}

/// <summary>
/// Shadows up to 150 m on the open road and 30 m in tunnels.
/// </summary>
[ResourceAsset("Settings/ShadowSetting")]
public class ShadowSettingAsset : IResourceBuilder
{
    public Object Build() => ScriptableObject.CreateInstance<TellaDor.Services.EnvironmentService.Shadow.ShadowSetting>();
}
