/*
 * A ModifierEnvironment whose type is always FOG. FogManager creates it.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class FogModifier : ModifierEnvironment
    {
        public FogModifier() : base(EnvironmentParams.TModifiers.FOG)
        {
        }
    }
}
