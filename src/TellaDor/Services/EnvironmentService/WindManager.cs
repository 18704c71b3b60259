/*
 * Applies the WIND modifier whenever the wind intensity is anything other than NONE. Wind
 * direction and weather play no part.
 */
namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Applied while the wind blows.
    /// </summary>
    public class WindManager : ModifiersManager
    {
        public WindManager() : base(EnvironmentParams.TModifiers.WIND) { }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            return configuration.CurrentIntensityWind != EnvironmentParams.TIntensity.NONE;
        }
    }
}
