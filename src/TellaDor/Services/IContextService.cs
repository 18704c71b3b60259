using System.Collections.Generic;

namespace TellaDor.Services
{
    public interface IContextService
    {
        IExerciseConfiguration CurrentExerciseConfiguration { get; set; }

        Dictionary<string, string> OriginalExerciseParameteres { get; }

        Dictionary<string, string> ModifiedExerciseParameteres { get; }

        /// <summary>
        /// The statistics of the last exercise, by header.
        /// </summary>
        Dictionary<string, string> CurrentExerciseStatistics { get; }

        string XmlStatistics { get; set; }

        void ValidateParameters(Dictionary<string, string> parameters);

        /// <summary>
        /// Keeps a value of the run under a name (for example "TMFilePath").
        /// </summary>
        void SetVariableValue<T>(string name, T value);

        /// <summary>
        /// The value kept under the name, or the type's default when none is.
        /// </summary>
        T GetVariableValue<T>(string name);
    }
}
