/*
 * A weather modifier manager for the cloudy modifier and weather.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class CloudyManager : WeatherModifiersManager
    {
        public CloudyManager() : base(EnvironmentParams.TModifiers.CLOUDY, EnvironmentParams.TWeather.CLOUDY) { }
    }
}
