using System;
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

    /// <summary>
    /// The exercise's weather, daytime and modifiers, and when they change.
    /// </summary>
    public interface IEnvironmentService : ISceneService
    {
        IEnvironmentConfiguration EnvironmentConfig { get; }

        event Action<IEnvironmentConfiguration> OnEnvConfiguration;

        void ChangeDaytime(EnvironmentParams.TDaytime daytime);

        void ChangeWeather(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity);

        void ChangeModifierEvent(EnvironmentParams.TModifier modifier, bool enabled);
    }
}
