/*
 * Event modifier for ICY_ADHERENCE. It passes the ICY_ADHERENCE event key and the ICY and SNOW
 * weathers to EventModifiersManager.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class IcyAdherenceManager : EventModifiersManager
    {
        public IcyAdherenceManager() : base(EnvironmentParams.TModifiers.ICY_ADHERENCE, EnvironmentParams.TModifier.ICY_ADHERENCE, EnvironmentParams.TWeather.ICY, EnvironmentParams.TWeather.SNOW) { }
    }
}
