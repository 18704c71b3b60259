using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.HttpServices;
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
        /// The session recorded in the file last read, null before.
        /// </summary>
        public SessionInfo Session { get; private set; }

        /// <summary>
        /// The last frame recorded in the file last read: its exercise's session time
        /// (SESSION_TIME, in seconds) in frames of the fixed time step, 0 without one.
        /// </summary>
        public int LastFrame { get; private set; }

        public event Action OnSessionInfoLoaded;

        public static bool Exists(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }

        /// <summary>
        /// Reads the exercise at the head of the file and keeps the file open at the first frame;
        /// false when the file does not exist or ends before the exercise does.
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
            try
            {
                exercise.Deserialize(_reader);
            }
            catch (EndOfStreamException)
            {
                return false;
            }
            replayExercise.exerciseConfiguration = exercise.ExerciseConfiguration;
            replayExercise.ExerciseParams = exercise.ExerciseParameters;
            Session = new SessionInfo
            {
                SessionId = Path.GetFileNameWithoutExtension(filePath),
                Date = File.GetLastWriteTime(filePath).ToString("yyyy-MM-dd"),
                Hour = File.GetLastWriteTime(filePath).ToString("HH:mm"),
                StudentName = "-",
                Scenery = ValueOf(exercise.ExerciseParameters, "SCENARIO"),
                Vehicle = ValueOf(exercise.ExerciseParameters, "VEHICLE_TYPE")
            };
            float sessionTime;
            float.TryParse(ValueOf(exercise.ExerciseParameters, "SESSION_TIME"), out sessionTime);
            LastFrame = (int)(sessionTime / UnityEngine.Time.fixedDeltaTime);
            OnSessionInfoLoaded?.Invoke();
            return true;
        }

        private static string ValueOf(Dictionary<string, string> parameters, string key)
        {
            string value;
            return parameters.TryGetValue(key, out value) ? value : "-";
        }
    }
}
