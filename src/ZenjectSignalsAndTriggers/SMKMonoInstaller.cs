using TellaDor.Configuration;
using TellaDor.SimulatorModes;
using Zenject;

namespace ZenjectSignalsAndTriggers
{
    /// <summary>
    /// Base of the installers that the scene installer injects and runs on its own container: they
    /// read the simulator's mode and the product's configuration.
    /// </summary>
    public abstract class SMKMonoInstaller : MonoInstaller
    {
        [Inject]
        protected ISimulatorModes SimMode;
        [Inject]
        protected IConfiguration Configuration;
    }
}
