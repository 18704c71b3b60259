// Stand-in for Zenject: MonoInstaller and the project and scene contexts that run installers and the lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected internal DiContainer Container { get; set; }

        public virtual void InstallBindings()
        {
        }
    }

    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        private List<ITickable> _tickables = new List<ITickable>();
        private List<ILateTickable> _lateTickables = new List<ILateTickable>();
        private List<IFixedTickable> _fixedTickables = new List<IFixedTickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();
        private bool _disposed;

        public DiContainer Container { get; private set; }

        protected abstract DiContainer CreateContainer();

        protected abstract IEnumerable<MonoBehaviour> SceneBehaviours();

        /// <summary>
        /// Installs, injects and initializes; an exception thrown by an initializable ends the
        /// initialization and is logged, as the engine logs one thrown from a callback.
        /// </summary>
        public void Run()
        {
            if (Container != null)
            {
                return;
            }
            Container = CreateContainer();
            var injectables = SceneBehaviours().Where(b => !(b is MonoInstaller) && !(b is Context)).ToList();
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            injectables.ForEach(b => Container.Inject(b));
            Container.ResolveRoots();
            var initializables = Container.ResolveLocal<IInitializable>();
            _tickables = Container.ResolveLocal<ITickable>();
            _lateTickables = Container.ResolveLocal<ILateTickable>();
            _fixedTickables = Container.ResolveLocal<IFixedTickable>();
            _disposables = Container.ResolveLocal<IDisposable>();
            try
            {
                initializables.ForEach(i => i.Initialize());
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        public void Dispose()
        {
            if (Container == null || _disposed)
            {
                return;
            }
            _disposed = true;
            Enumerable.Reverse(_disposables).ToList().ForEach(d => d.Dispose());
        }

        /// <summary>
        /// Runs on Start here; Zenject runs a scene context from Awake, so its injection is done
        /// before any Start.
        /// </summary>
        protected void Start() => Run();

        protected void Update() => _tickables.ToList().ForEach(t => t.Tick());

        protected void LateUpdate() => _lateTickables.ToList().ForEach(t => t.LateTick());

        protected void FixedUpdate() => _fixedTickables.ToList().ForEach(t => t.FixedTick());

        protected void OnDestroy() => Dispose();
    }

    public class ProjectContext : Context
    {
        private static ProjectContext _instance;

        /// <summary>
        /// Without a created instance this makes an empty context with no installers; Zenject
        /// instead instantiates a ProjectContext prefab from Resources when one exists.
        /// </summary>
        public static ProjectContext Instance => _instance != null ? _instance : Create();

        public static ProjectContext Create(params MonoInstaller[] installers)
        {
            var gameObject = new GameObject("ProjectContext");
            Object.DontDestroyOnLoad(gameObject);
            _instance = gameObject.AddComponent<ProjectContext>();
            _instance.Installers.AddRange(installers);
            _instance.Run();
            return _instance;
        }

        protected override DiContainer CreateContainer() => new DiContainer { DefaultParent = transform };

        protected override IEnumerable<MonoBehaviour> SceneBehaviours() => GetComponentsInChildren<MonoBehaviour>(true);
    }

    public class SceneContext : Context
    {
        public static SceneContext Create(params MonoInstaller[] installers)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Installers.AddRange(installers);
            context.Run();
            return context;
        }

        protected override DiContainer CreateContainer() => ProjectContext.Instance.Container.CreateSubContainer();

        protected override IEnumerable<MonoBehaviour> SceneBehaviours() => gameObject.scene.GetRootGameObjects().SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true));
    }
}
