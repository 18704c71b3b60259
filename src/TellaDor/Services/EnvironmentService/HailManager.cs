/*
 * Applies the HAIL modifier exactly while the current weather is HAIL.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class HailManager : WeatherModifiersManager
    {
        public HailManager() : base(EnvironmentParams.TModifiers.HAIL, EnvironmentParams.TWeather.HAIL) { }
    }
}
