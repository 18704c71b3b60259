/*
 * A modifiers manager tied to the DAYTIME modifier through its base constructor.
 */
namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The daytime is always applied.
    /// </summary>
    public class DaytimeManager : ModifiersManager
    {
        public DaytimeManager() : base(EnvironmentParams.TModifiers.DAYTIME) { }

        public override bool IsApplied(IEnvironmentConfiguration configuration)
        {
            // The configuration is never read, so even a null one gives true.
            return true;
        }
    }
}
