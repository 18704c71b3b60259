/*
 * Manages the aquaplaning event, giving its base the rainy weather too, and creates a new
 * aquaplaning modifier each time one is asked for.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class AquaplaningManager : EventModifiersManager
    {
        public AquaplaningManager() : base(EnvironmentParams.TModifiers.AQUAPLANING, EnvironmentParams.TModifier.AQUAPLANING, EnvironmentParams.TWeather.RAINY) { }

        public override IModifierEnvironment CreateModifier()
        {
            return new AquaplaningModifier();
        }
    }
}
