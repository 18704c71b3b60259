using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The exercise's weather, daytime and modifiers, and when they change.
    /// </summary>
    public interface IEnvironmentService : ISceneService
    {
        IEnvironmentConfiguration EnvironmentConfig { get; }

        event Action<IEnvironmentConfiguration> OnEnvConfiguration;

        void ChangeDaytime(EnvironmentParams.TDaytime daytime);

        void ChangeWeather(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity);
    }
}
