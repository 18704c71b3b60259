using System;

namespace TellaDor.Services.EnvironmentService
{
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
}
