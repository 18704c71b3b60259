/*
 * Applies the ICY modifier exactly while the current weather is ICY.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class IcyManager : WeatherModifiersManager
    {
        public IcyManager() : base(EnvironmentParams.TModifiers.ICY, EnvironmentParams.TWeather.ICY) { }
    }
}
