/*
 * Lists the run modes that SimulatorModeService interprets.
 */
namespace TellaDor.SimulatorModes
{
    public enum Mode
    {
        Simulation,
        Replay,
        TrainingManager,
        Debug,
        Instructor
    }
}
