/*
 * Event modifier for OIL. It passes the OIL event key and no weathers to EventModifiersManager.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class OilManager : EventModifiersManager
    {
        public OilManager() : base(EnvironmentParams.TModifiers.OIL, EnvironmentParams.TModifier.OIL) { }
    }
}
