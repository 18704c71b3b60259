using Zenject;

namespace TellaDor.Installers
{
    /// <summary>
    /// The menu scene, the first one the program loads: once it is set up, the login FSM starts and
    /// shows the first screen.
    /// </summary>
    public class MenuSceneInstaller : MonoInstaller, IInitializable
    {
        [Inject]
        private ProductFsmFactory _fsmFactory;

        public override void InstallBindings()
        {
            Container.Bind<IInitializable>().FromInstance(this);
        }

        public void Initialize()
        {
            _fsmFactory.CreateSimulatorFsm();
            _fsmFactory.CreateLoginFsm();
        }
    }
}
