namespace TellaDor.SimulatorModes
{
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
        /// True on the instructor's station, a start of its own (Instructor).
        /// </summary>
        bool IsInstructorMode();
    }
}
