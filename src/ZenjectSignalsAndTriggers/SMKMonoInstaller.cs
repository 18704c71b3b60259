using Zenject;

namespace ZenjectSignalsAndTriggers
{
    /// <summary>
    /// Base of the installers that the scene installer injects and runs on its own container.
    /// </summary>
    public abstract class SMKMonoInstaller : MonoInstaller
    {
    }
}
