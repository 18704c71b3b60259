/*
 * Answers mode queries from a mode and an editor flag, both fixed at construction.
 */
namespace TellaDor.SimulatorModes
{
    public class SimulatorModeService : ISimulatorModes
    {
        private readonly bool _editor;

        public SimulatorModeService(Mode mode, bool editor = false)
        {
            Mode = mode;
            _editor = editor;
        }

        public Mode Mode { get; private set; }

        /// <summary>
        /// TrainingManager counts as simulation outside the editor and as training manager mode
        /// inside it, so exactly one of the two holds.
        /// </summary>
        public bool IsSimulationMode() => Mode == Mode.Simulation || Mode == Mode.Debug || (Mode == Mode.TrainingManager && !_editor);

        public bool IsReplayMode() => Mode == Mode.Replay;

        public bool IsTrainingManagerMode() => Mode == Mode.TrainingManager && _editor;

        public bool IsInstructorMode() => Mode == Mode.Instructor;
    }
}
