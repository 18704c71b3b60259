/*
 * Serializable dictionary key that combines a weather and an intensity, with a display id and an
 * editor expansion flag. Its nested comparer defines equality by weather and intensity only, which
 * EnviroSkySetting relies on to find presets from freshly built keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    public class WeatherIntensityKey
    {
        [SerializeField]
        private string _id;
        [SerializeField]
        
        private EnvironmentParams.TWeather _weather;
        [SerializeField]
        

        private EnvironmentParams.TIntensity _intensity;
        [SerializeField]

        private bool _isExpanded;

        public class EqualityComparer : IEqualityComparer<WeatherIntensityKey>
        {
            /// <summary>
            /// ReferenceEquals covers the same instance and two nulls; otherwise only weather and
            /// intensity are compared, never _id or _isExpanded.
            /// </summary>
            public bool Equals(WeatherIntensityKey x, WeatherIntensityKey y)
            {
                        return ReferenceEquals(x, y) || (x.Weather == y.Weather && x.Intensity == y.Intensity);
            }

            public int GetHashCode(WeatherIntensityKey obj)
            {
                unchecked
                {
                    // XOR of the enum values: for example, weather 1 with intensity 2 and weather
                    // 2 with intensity 1 both hash to 3, and Equals tells them apart.
                    var hashCode = ((int) obj.Weather) ^ (int) obj.Intensity;
                    return hashCode;
                }
            }
        }

        /// <summary>
        /// The default key is SUNNY with NONE intensity.
        /// </summary>
        public WeatherIntensityKey()
        {
            ChangeKey(EnvironmentParams.TWeather.SUNNY, EnvironmentParams.TIntensity.NONE);
        }

        public WeatherIntensityKey(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            ChangeKey(weather, intensity);
        }

        /// <summary>
        /// Updates the id together with the fields so the text, such as SUNNY NONE, matches the
        /// key.
        /// </summary>
        public void ChangeKey(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            _id = weather + " " + intensity;
            _weather = weather;
            _intensity = intensity;
        }
        
        public EnvironmentParams.TWeather Weather => _weather;

        public EnvironmentParams.TIntensity Intensity => _intensity;

        public string Id => _id;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => _isExpanded = value;
        }
    }
}
