using System;

public enum Weather
{
    Dry,
    Rain,
    Snow
}

namespace TellaDor.Services.EnvironmentService
{
    public enum Daytime
    {
        Day,
        Night
    }

    public interface IEnvironmentConfiguration
    {
        Daytime CurrentDaytime { get; }

        Weather CurrentWeather { get; }
    }

    /// <summary>
    /// The exercise's weather and daytime, and when they change.
    /// </summary>
    public interface IEnvironmentService
    {
        IEnvironmentConfiguration EnvironmentConfig { get; }

        event Action<IEnvironmentConfiguration> OnEnvConfiguration;
    }
}
