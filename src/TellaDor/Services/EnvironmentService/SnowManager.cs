/*
 * Applies the SNOW modifier exactly while the current weather is SNOW.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class SnowManager : WeatherModifiersManager
    {
        public SnowManager() : base(EnvironmentParams.TModifiers.SNOW, EnvironmentParams.TWeather.SNOW) { }
    }
}
