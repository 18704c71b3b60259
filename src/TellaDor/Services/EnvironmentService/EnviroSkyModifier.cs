/*
 * Serializable value stored per weather/intensity key in EnviroSkySetting: an Enviro weather
 * preset plus the light-shaft settings whose intensity EnviroSkyModifierManager copies.
 */
using System;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    public class EnviroSkyModifier
    {
        [SerializeField]
        
        private EnviroWeatherPreset _weatherPreset;
        [SerializeField]
        

        private EnviroLightShaftsSettings _lightShaftSettings;
        
        /// <summary>
        /// Light-shaft settings start non-null; the weather preset stays unset until it is
        /// assigned.
        /// </summary>
        public EnviroSkyModifier()
        {
            LightShaftSettings = new EnviroLightShaftsSettings();
        }
        
        public EnviroWeatherPreset WeatherPreset
        {
            get => _weatherPreset;
            set => _weatherPreset = value;
        }

        public EnviroLightShaftsSettings LightShaftSettings
        {
            get => _lightShaftSettings;
            set => _lightShaftSettings = value;
        }
    }
}
