/*
 * Read-only getters for the environment state that modifier managers test: daytime, weather and
 * its intensity, wind direction and intensity, an on/off flag per event key, and the modifiers
 * applied now. WeatherModifiersManager reads CurrentWeather and WindManager reads
 * CurrentIntensityWind.
 */
using System.Collections.Generic;

namespace TellaDor.Services.EnvironmentService
{
    public interface IEnvironmentConfiguration
    {
        EnvironmentParams.TDaytime CurrentDaytime { get; }

        EnvironmentParams.TWeather CurrentWeather { get; }

        EnvironmentParams.TIntensity CurrentIntensity { get; }

        EnvironmentParams.TDirection CurrentDirectionWind { get; }

        EnvironmentParams.TIntensity CurrentIntensityWind { get; }

        Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; }

        IEnumerable<IModifierEnvironment> ModifiersApplied { get; }
    }
}
