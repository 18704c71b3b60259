/*
 * Manages the degraded asphalt event, with no weather given to its base.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class DegradedAsphaltManager : EventModifiersManager
    {
        public DegradedAsphaltManager() : base(EnvironmentParams.TModifiers.DEGRADED_ASPHALT, EnvironmentParams.TModifier.DEGRADED_ASPHALT) { }
    }
}
