/*
 * Manager for the fog modifier: it passes the FOG modifier type and the FOG event key to
 * EventModifiersManager, and it creates FogModifier instances.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class FogManager : EventModifiersManager
    {
        public FogManager() : base(EnvironmentParams.TModifiers.FOG, EnvironmentParams.TModifier.FOG) { }

        public override IModifierEnvironment CreateModifier()
        {
            return new FogModifier();
        }
    }
}
