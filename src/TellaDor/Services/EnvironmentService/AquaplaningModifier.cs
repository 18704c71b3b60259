/*
 * A modifier that carries only the aquaplaning id.
 */
namespace TellaDor.Services.EnvironmentService
{
    public class AquaplaningModifier : ModifierEnvironment
    {
        public AquaplaningModifier() : base(EnvironmentParams.TModifiers.AQUAPLANING)
        {
        }
    }
}
