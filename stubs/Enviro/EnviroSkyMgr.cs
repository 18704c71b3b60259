// Stand-in for Enviro sky: the sky manager with its HD and lite skies, the weather presets it knows, the weather effects it builds for them, the time of day and the scene components it drives.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnviroSkyMgr : MonoBehaviour
{
    public enum EnviroSkyVersion
    {
        None,
        LW,
        HD
    }

    [Serializable]
    public class EnviroComponents
    {
        public Transform DirectLight;
        public WindZone windZone;
    }

    public static EnviroSkyMgr instance { get; private set; }

    public EnviroComponents Components = new EnviroComponents();
    public List<EnviroWeatherPreset> weatherPresets = new List<EnviroWeatherPreset>();
    public EnviroLightShaftsSettings LightShaftsSettings = new EnviroLightShaftsSettings();
    public EnviroSkyLite enviroLWInstance;
    public EnviroSky enviroHDInstance;

    public EnviroSkyVersion currentEnviroSkyVersion { get; private set; }

    public EnviroWeatherPreset currentWeatherPreset { get; private set; }

    public EnviroWeather Weather => currentEnviroSkyVersion == EnviroSkyVersion.LW ? enviroLWInstance.Weather : enviroHDInstance.Weather;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ActivateLWInstance() => Activate(EnviroSkyVersion.LW);

    public void ActivateHDInstance() => Activate(EnviroSkyVersion.HD);

    public void ChangeWeather(string weatherName)
    {
        // Only the first preset with that name is recorded (null when none matches), and the call
        // is logged; Enviro itself changes the sky's weather, but nothing here starts, blends or
        // stops any effect.
        currentWeatherPreset = weatherPresets.Find(p => p.Name == weatherName);
        Debug.Log("Sky: weather " + weatherName);
    }

    private void Activate(EnviroSkyVersion version)
    {
        currentEnviroSkyVersion = version;
        enviroLWInstance.gameObject.SetActive(version == EnviroSkyVersion.LW);
        enviroHDInstance.gameObject.SetActive(version == EnviroSkyVersion.HD);
        EnviroSkyBase sky = version == EnviroSkyVersion.LW ? enviroLWInstance : enviroHDInstance;
        sky.CreateWeatherEffects(weatherPresets);
    }
}

/// <summary>
/// A sky: its time of day, and the weather effects under its effects holder's "VFX".
/// </summary>
public abstract class EnviroSkyBase : MonoBehaviour
{
    public GameObject EffectsHolder;
    public EnviroWeather Weather = new EnviroWeather();

    public float internalHour { get; private set; }

    public void SetInternalTimeOfDay(float hour)
    {
        internalHour = hour;
        Debug.Log($"Sky: time of day {hour:0.0} h");
    }

    internal void CreateWeatherEffects(List<EnviroWeatherPreset> presets)
    {
        if (Weather.WeatherPrefabs.Count > 0)
        {
            return;
        }
        Transform vfx = EffectsHolder.transform.Find("VFX");
        foreach (var preset in presets)
        {
            var weatherPrefab = new EnviroWeatherPrefab();
            foreach (var effect in preset.effectSystems)
            {
                weatherPrefab.effectSystems.Add(Instantiate(effect.prefab, vfx).GetComponentInChildren<ParticleSystem>());
            }
            Weather.WeatherPrefabs.Add(weatherPrefab);
        }
    }
}

public class EnviroSky : EnviroSkyBase
{
    public static EnviroSky instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }
}

public class EnviroSkyLite : EnviroSkyBase
{
    public static EnviroSkyLite instance { get; private set; }

    private void Awake()
    {
        instance = this;
    }
}

[Serializable]
public class EnviroWeather
{
    public List<EnviroWeatherPrefab> WeatherPrefabs = new List<EnviroWeatherPrefab>();
}

[Serializable]
public class EnviroWeatherPrefab
{
    public List<ParticleSystem> effectSystems = new List<ParticleSystem>();
}
