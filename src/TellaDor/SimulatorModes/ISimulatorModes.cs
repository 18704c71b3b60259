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
        /// True where the simulation itself runs (also in Debug).
        /// </summary>
        bool IsSimulationMode();

        bool IsReplayMode();

        bool IsTrainingManagerMode();

        /// <summary>
        /// True on the instructor's station; the modes here all run the simulator's seat.
        /// </summary>
        bool IsInstructorMode();
    }

    public class SimulatorModeService : ISimulatorModes
    {
        public SimulatorModeService(Mode mode)
        {
            Mode = mode;
        }

        public Mode Mode { get; private set; }

        public bool IsSimulationMode() => Mode == Mode.Simulation || Mode == Mode.Debug;

        public bool IsReplayMode() => Mode == Mode.Replay;

        public bool IsTrainingManagerMode() => Mode == Mode.TrainingManager;

        public bool IsInstructorMode() => false;
    }
}
