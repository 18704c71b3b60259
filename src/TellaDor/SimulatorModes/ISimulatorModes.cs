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
    }

    public class SimulatorModeService : ISimulatorModes
    {
        public SimulatorModeService(Mode mode)
        {
            Mode = mode;
        }

        public Mode Mode { get; private set; }
    }
}
