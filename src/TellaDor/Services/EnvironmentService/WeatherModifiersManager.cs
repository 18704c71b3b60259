/*
 * Base for weather-driven modifiers. A subclass gives its modifier type and one or more weathers
 * through params. IsApplied is a plain membership test of the current weather against that array,
 * so each call re-reads the configuration and keeps no state. If no weathers are given, the
 * modifier is never applied.
 */
using System.Linq;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Applied while the weather is one of its weathers.
    /// </summary>
    public abstract class WeatherModifiersManager : ModifiersManager
    {
        private readonly EnvironmentParams.TWeather[] _weathers;

        protected WeatherModifiersManager(EnvironmentParams.TModifiers modifierType, params EnvironmentParams.TWeather[] weathers) : base(modifierType)
        {
            _weathers = weathers;
        }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            return _weathers.Contains(configuration.CurrentWeather);
        }
    }
}
