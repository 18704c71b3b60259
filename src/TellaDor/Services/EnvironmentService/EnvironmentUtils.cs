using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Tells which kind of environment value a modifier stands for: a weather or a modifier event.
    /// </summary>
    public static class EnvironmentUtils
    {
        public enum ModifierType
        {
            Invalid,
            Weather,
            Event
        }

        public static ModifierType GetModifierType(IModifierEnvironment modifier)
        {
            if (modifier == null)
            {
                return ModifierType.Invalid;
            }
            string name = modifier.ModifierType.ToString();
            if (Enum.IsDefined(typeof(EnvironmentParams.TWeather), name))
            {
                return ModifierType.Weather;
            }
            return Enum.IsDefined(typeof(EnvironmentParams.TModifier), name) ? ModifierType.Event : ModifierType.Invalid;
        }
    }
}
