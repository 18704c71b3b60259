/*
 * EnvironmentService looks every weather up here to coerce an intensity, so each weather needs an
 * entry and a non-empty list.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The intensities each weather can have; the first is the one taken when another is asked.
    /// </summary>
    public static class EnvironmentConditions
    {
        /// <summary>
        /// One shared list for every weather without intensity; changing it changes them all.
        /// </summary>
        private static readonly List<EnvironmentParams.TIntensity> NoIntensity = new List<EnvironmentParams.TIntensity> { EnvironmentParams.TIntensity.NONE };

        private static readonly List<EnvironmentParams.TIntensity> Intensities = new List<EnvironmentParams.TIntensity>
        {
            EnvironmentParams.TIntensity.LOW, EnvironmentParams.TIntensity.MODERATE, EnvironmentParams.TIntensity.HIGH
        };

        /// <summary>
        /// Rainy asked with NONE gets LOW, the first entry; sunny asked with HIGH gets NONE. A
        /// weather missing here makes the lookup throw.
        /// </summary>
        public static readonly Dictionary<EnvironmentParams.TWeather, List<EnvironmentParams.TIntensity>> IntensityDefault =
            new Dictionary<EnvironmentParams.TWeather, List<EnvironmentParams.TIntensity>>
            {
                { EnvironmentParams.TWeather.SUNNY, NoIntensity },
                { EnvironmentParams.TWeather.CLOUDY, NoIntensity },
                { EnvironmentParams.TWeather.RAINY, Intensities },
                { EnvironmentParams.TWeather.ICY, NoIntensity },
                { EnvironmentParams.TWeather.HAIL, Intensities },
                { EnvironmentParams.TWeather.SNOW, Intensities }
            };
    }
}
