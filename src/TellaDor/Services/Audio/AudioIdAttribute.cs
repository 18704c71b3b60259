using System;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Marks an AudioID field whose name is one of the constants of the given class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AudioIdAttribute : Attribute
    {
        public Type Constants { get; }

        public AudioIdAttribute(Type constants)
        {
            Constants = constants;
        }
    }
}
