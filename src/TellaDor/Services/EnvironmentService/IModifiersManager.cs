namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Decides whether its modifier is applied to a configuration and creates it.
    /// </summary>
    public interface IModifiersManager
    {
        EnvironmentParams.TModifiers ModifierType { get; }

        bool IsApplied(IEnvironmentConfiguration configuration);

        IModifierEnvironment CreateModifier();
    }
}
