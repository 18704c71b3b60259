using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using Zenject;

namespace TellaDor.Installers
{
    /// <summary>
    /// Binds the global services, which live for the whole run of the program.
    /// </summary>
    public class ProjectInstaller : MonoInstaller
    {
        public Mode mode = Mode.Simulation;

        public override void InstallBindings()
        {
            Container.Bind<ISimulatorModes>().FromInstance(new SimulatorModeService(mode)).AsSingle();
            Container.BindInterfacesTo<GlobalConfiguration>().AsSingle();
            Container.Bind<IContextService>().To<ContextService>().AsSingle();
            Container.Bind<ICoroutineService>().To<CoroutineService>().FromNewComponentOnNewGameObject().AsSingle().NonLazy();
            Container.Bind<IGUIService>().To<GUIService>().AsSingle();
            Container.Bind<IGlobalSceneryService>().To<GlobalSceneryService>().AsSingle();
            Container.BindInterfacesTo<BundleService>().AsSingle();
            Container.BindInstance(RewiredInputManager.PlayerName).WithId("InputPlayerName");
            Container.BindInterfacesTo<InputService>().AsSingle();
        }
    }
}
