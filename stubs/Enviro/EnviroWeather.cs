// Stand-in for Enviro sky: weather presets with their effects, and the light shaft settings.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnviroWeatherPreset : ScriptableObject
{
    public string Name;
    public bool isLightningStorm;
    public List<EnviroWeatherEffects> effectSystems = new List<EnviroWeatherEffects>();
}

[Serializable]
public class EnviroWeatherEffects
{
    public GameObject prefab;
}

[Serializable]
public class EnviroLightShaftsSettings
{
    public float intensity;
}
