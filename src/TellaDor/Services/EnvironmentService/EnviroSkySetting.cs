/*
 * Editor-creatable asset that maps each weather/intensity pair to an EnviroSkyModifier;
 * EnviroSkyManager looks presets up here whenever weather is applied.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    [CreateAssetMenu(fileName = "EnviroSkySetting.asset", menuName="ScenerySetting/Enviro Sky Setting", order = 2000)]
    public class EnviroSkySetting : ScenerySetting
    {
        [Serializable]
        public class SerializeDictionaryEnviroSky : SerializeDictionary<WeatherIntensityKey, EnviroSkyModifier>
        {
            /// <summary>
            /// Gives the dictionary WeatherIntensityKey's value comparer, so a newly built key
            /// finds the stored entry with the same weather and intensity.
            /// </summary>
            public SerializeDictionaryEnviroSky() : base(new WeatherIntensityKey.EqualityComparer())
            {
            }
        }

        [SerializeField]
        
        private SerializeDictionaryEnviroSky _setting = new SerializeDictionaryEnviroSky();

        public SerializeDictionary<WeatherIntensityKey, EnviroSkyModifier> Setting => _setting; 
        
        /// <summary>
        /// Casts each index below the TWeather name count to a weather and reads its default
        /// intensities from EnvironmentConditions.IntensityDefault. It then adds an empty modifier
        /// for any pair not already present, so a new asset lists every combination.
        /// </summary>
        public EnviroSkySetting()
        {
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TWeather)).Length; i++)
            {
                EnvironmentParams.TWeather weather = (EnvironmentParams.TWeather)i;
                List<EnvironmentParams.TIntensity> intensities =
                    EnvironmentConditions.IntensityDefault[weather];

                for (int j = 0; j < intensities.Count; j++)
                {
                    EnvironmentParams.TIntensity intensity = intensities[j];
                    WeatherIntensityKey weatherIntensityKey = new WeatherIntensityKey(weather, intensity);
                    if (!Setting.ContainsKey(weatherIntensityKey))
                    {
                        Setting.Add(weatherIntensityKey, new EnviroSkyModifier());
                    }
                }
            }
        }
    }
}
