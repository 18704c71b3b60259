using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// Holds the running exercise: its configuration and the parameters it was started with.
    /// </summary>
    public class ContextService : IContextService
    {
        public IExerciseConfiguration CurrentExerciseConfiguration { get; set; }

        public Dictionary<string, string> OriginalExerciseParameteres { get; private set; } = new Dictionary<string, string>();

        public Dictionary<string, string> ModifiedExerciseParameteres { get; private set; } = new Dictionary<string, string>();

        public Dictionary<string, string> CurrentExerciseStatistics { get; private set; } = new Dictionary<string, string>();

        public string XmlStatistics { get; set; }

        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>();

        public void SetVariableValue<T>(string name, T value)
        {
            _variables[name] = value;
        }

        /// <summary>
        /// The value kept under the name, or the type's default when none is.
        /// </summary>
        public T GetVariableValue<T>(string name)
        {
            object value;
            return _variables.TryGetValue(name, out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Takes the parameters an exercise starts with as the context's original ones; a missing
        /// set counts as empty. The exercise's statistics start empty.
        /// </summary>
        public void ValidateParameters(Dictionary<string, string> parameters)
        {
            CurrentExerciseStatistics = new Dictionary<string, string>();
            OriginalExerciseParameteres = parameters ?? new Dictionary<string, string>();
            ModifiedExerciseParameteres = new Dictionary<string, string>(OriginalExerciseParameteres);
        }
    }
}
