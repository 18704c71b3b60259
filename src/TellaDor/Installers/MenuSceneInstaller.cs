using Zenject;

namespace TellaDor.Installers
{
    /// <summary>
    /// The menu scene, the first one the program loads: once it is set up, the login FSM starts and
    /// shows the first screen; on the instructor's station its own FSM shows the sessions.
    /// </summary>
    public class MenuSceneInstaller : MonoInstaller, IInitializable
    {
        [Inject]
        private ProductFsmFactory _fsmFactory;

        [Inject]
        private TellaDor.SimulatorModes.ISimulatorModes _simulatorModes;

        public override void InstallBindings()
        {
            Container.Bind<IInitializable>().FromInstance(this);
        }

        public void Initialize()
        {
            _fsmFactory.CreateSimulatorFsm();
            if (!_simulatorModes.IsInstructorMode())
            {
                _fsmFactory.CreateLoginFsm();
            }
        }
    }
}
