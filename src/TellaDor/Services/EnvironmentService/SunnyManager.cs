/*
 * Applies the SUNNY modifier exactly while the current weather is SUNNY.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class SunnyManager : WeatherModifiersManager
    {
        public SunnyManager() : base(EnvironmentParams.TModifiers.SUNNY, EnvironmentParams.TWeather.SUNNY) { }
    }
}
