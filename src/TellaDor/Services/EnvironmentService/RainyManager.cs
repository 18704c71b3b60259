/*
 * Applies the RAINY modifier exactly while the current weather is RAINY.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class RainyManager : WeatherModifiersManager
    {
        public RainyManager() : base(EnvironmentParams.TModifiers.RAINY, EnvironmentParams.TWeather.RAINY) { }
    }
}
