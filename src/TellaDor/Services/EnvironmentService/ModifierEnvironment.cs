using System;

namespace TellaDor.Services.EnvironmentService
{
    public interface IModifierEnvironment
    {
        EnvironmentParams.TModifiers ModifierType { get; }

        string ConfigurationId { get; }
    }

    /// <summary>
    /// A modifier applied to the environment, named by its type.
    /// </summary>
    [Serializable]
    public class ModifierEnvironment : IModifierEnvironment
    {
        public ModifierEnvironment(EnvironmentParams.TModifiers modifierType)
        {
            ModifierType = modifierType;
        }

        public EnvironmentParams.TModifiers ModifierType { get; }

        public string ConfigurationId => ModifierType.ToString();
    }

    public class FogModifier : ModifierEnvironment
    {
        public FogModifier() : base(EnvironmentParams.TModifiers.FOG)
        {
        }
    }

    public class AquaplaningModifier : ModifierEnvironment
    {
        public AquaplaningModifier() : base(EnvironmentParams.TModifiers.AQUAPLANING)
        {
        }
    }
}
