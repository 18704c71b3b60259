/*
 * Pairs an exercise configuration with its string parameters.
 */
using System.Collections.Generic;

namespace TellaDor.Services.Replay
{
    public struct ReplayExercise
    {
        public IExerciseConfiguration exerciseConfiguration;
        public Dictionary<string, string> ExerciseParams;
    }
}
