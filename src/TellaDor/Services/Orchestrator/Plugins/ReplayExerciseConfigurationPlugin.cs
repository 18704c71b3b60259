/*
 * Loads the exercise configuration from a replay file instead of the network, all within
 * Initialize. It takes the file path from the context, reads the configuration and parameters,
 * validates them and raises the initialized event. Dispose only raises the disposed event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TellaDor.Services.Replay;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ReplayExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
    {
        [Inject] private IContextService context;
        [Inject] private ReplayFileManager replayFile;

        public IExerciseConfiguration ExerciseConfiguration { get; private set; }
        public Dictionary<string, string> ExerciseParams { get; private set; }

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            DeserializeExercise();
            context.ValidateParameters(ExerciseParams);

            Initialized();
        }

        private string ReplayFileName()
        {
            string filePath = null;
            try
            {
                // If the path variable cannot be read, errors 3 and 5 are both reported, because
                // filePath stays null and File.Exists(null) returns false.
                filePath = context.GetVariableValue<string>("ReplayFilePath");
            }
            catch (Exception e)
            {
                LogError(e.Message);
                Failed(3, e.Message);
            }

            if (!File.Exists(filePath))
            {
                Failed(5,
                    string.Format("File [{0}] not found", filePath));
                // After the failure is reported, the exception stops Initialize, so Initialized is
                // never raised.
                throw new FileNotFoundException(string.Format("File [{0}] not found", filePath));
            }

            return filePath;
        }

        private void DeserializeExercise()
        {
            ReplayExercise replayExercise = default(ReplayExercise);
            var filePath = ReplayFileName();

            // A failed read is reported with the same code 5 and not-found text as a missing file,
            // and Initialize stops the same way.
            if (!replayFile.ReadExerciseConfigurationAndKeepOpen(filePath, out replayExercise))
            {
                Failed(5,
                    string.Format("File [{0}] not found", filePath));
                throw new FileNotFoundException(string.Format("File [{0}] not found", filePath));
            }

            ExerciseConfiguration = replayExercise.exerciseConfiguration;
            ExerciseParams = replayExercise.ExerciseParams;
        }

        public override void Dispose()
        {
            Disposed();
        }
    }
}
