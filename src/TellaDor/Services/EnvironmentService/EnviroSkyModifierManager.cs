/*
 * Applies an EnviroSkyModifier to the global Enviro instance by switching the weather to the
 * preset's name and copying its light-shaft intensity.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    internal class EnviroSkyModifierManager
    {
        public void Apply(EnviroSkyModifier preset)
        {
            EnviroSkyMgr.instance.ChangeWeather(preset.WeatherPreset.Name);
            EnviroSkyMgr.instance.LightShaftsSettings.intensity = preset.LightShaftSettings.intensity;
        }
    }
}
