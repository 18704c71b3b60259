using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Holds the exercise's environment: a dry day; nothing changes it yet.
    /// </summary>
    public class EnvironmentService : IEnvironmentService
    {
        private class Configuration : IEnvironmentConfiguration
        {
            public Daytime CurrentDaytime => Daytime.Day;

            public Weather CurrentWeather => Weather.Dry;
        }

        private readonly Configuration _configuration = new Configuration();

        public IEnvironmentConfiguration EnvironmentConfig => _configuration;

        public event Action<IEnvironmentConfiguration> OnEnvConfiguration;
    }
}
