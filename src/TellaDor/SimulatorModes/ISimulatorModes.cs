namespace TellaDor.SimulatorModes
{
    public enum Mode
    {
        Simulation,
        Replay,
        TrainingManager,
        Debug
    }

    public interface ISimulatorModes
    {
        Mode Mode { get; }

        /// <summary>
        /// True where the simulation itself runs (also in Debug, and when a Training Manager
        /// exercise is played).
        /// </summary>
        bool IsSimulationMode();

        bool IsReplayMode();

        /// <summary>
        /// True in the Training Manager editor, where exercises are authored.
        /// </summary>
        bool IsTrainingManagerMode();

        /// <summary>
        /// True on the instructor's station; the modes here all run the simulator's seat.
        /// </summary>
        bool IsInstructorMode();
    }

    public class SimulatorModeService : ISimulatorModes
    {
        private readonly bool _editor;

        public SimulatorModeService(Mode mode, bool editor = false)
        {
            Mode = mode;
            _editor = editor;
        }

        public Mode Mode { get; private set; }

        public bool IsSimulationMode() => Mode == Mode.Simulation || Mode == Mode.Debug || (Mode == Mode.TrainingManager && !_editor);

        public bool IsReplayMode() => Mode == Mode.Replay;

        public bool IsTrainingManagerMode() => Mode == Mode.TrainingManager && _editor;

        public bool IsInstructorMode() => false;
    }
}
