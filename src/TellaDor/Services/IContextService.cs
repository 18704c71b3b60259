using System.Collections.Generic;

namespace TellaDor.Services
{
    public interface IContextService
    {
        IExerciseConfiguration CurrentExerciseConfiguration { get; set; }

        Dictionary<string, string> OriginalExerciseParameteres { get; }

        Dictionary<string, string> ModifiedExerciseParameteres { get; }

        void ValidateParameters(Dictionary<string, string> parameters);
    }
}
