using System.IO;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// A recorded session: the file begins with its exercise configuration and parameters in their
    /// network form, followed by the recorded frames.
    /// </summary>
    public class ReplayFileManager
    {
        private NetworkReader _reader;

        /// <summary>
        /// Reads the exercise at the head of the file and keeps the file open at the first frame;
        /// false when the file does not exist.
        /// </summary>
        public bool ReadExerciseConfigurationAndKeepOpen(string filePath, out ReplayExercise replayExercise)
        {
            replayExercise = default(ReplayExercise);
            if (!File.Exists(filePath))
            {
                return false;
            }
            _reader = new NetworkReader(File.ReadAllBytes(filePath));
            var exercise = new ExerciseParametersNetMessage();
            exercise.Deserialize(_reader);
            replayExercise.exerciseConfiguration = exercise.ExerciseConfiguration;
            replayExercise.ExerciseParams = exercise.ExerciseParameters;
            return true;
        }
    }
}
