// Stand-in for UnityEngine: SceneManagement (Scene, SceneManager, LoadSceneMode) and scene builders.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public interface ISceneBuilder
    {
        void Build(Scene scene);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class SceneBuilderAttribute : Attribute
    {
        public SceneBuilderAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    internal sealed class SceneData
    {
        public int handle;
        public string name;
        public bool isLoaded;
        public bool suspended;
        public readonly List<GameObject> m_Roots = new List<GameObject>();

        public void AddRoot(GameObject go)
        {
            go.m_Scene = this;
            m_Roots.Add(go);
        }
    }

    public struct Scene : IEquatable<Scene>
    {
        private readonly int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        internal SceneData Data => SceneManager.Lookup(m_Handle);

        public string name => Data?.name;
        public bool isLoaded => Data != null && Data.isLoaded;

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            GetRootGameObjects(roots);
            return roots.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (Data != null)
            {
                rootGameObjects.AddRange(Data.m_Roots);
            }
        }

        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
        public override string ToString() => name ?? string.Empty;
    }

    public static class SceneManager
    {
        private static readonly List<SceneData> s_Loaded = new List<SceneData>();
        private static readonly List<PendingSceneOp> s_Pending = new List<PendingSceneOp>();
        private static Dictionary<string, ConstructorInfo> s_Builders;
        private static SceneData s_Active;
        private static SceneData s_Building;
        private static SceneData s_DontDestroy;
        private static int s_NextHandle;

        static SceneManager()
        {
            Reset();
        }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static SceneData Lookup(int handle)
        {
            foreach (SceneData d in s_Loaded)
            {
                if (d.handle == handle)
                {
                    return d;
                }
            }
            return s_DontDestroy != null && s_DontDestroy.handle == handle ? s_DontDestroy : null;
        }

        internal static SceneData CreationScene() => s_Building ?? s_Active;

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            List<GameObject> all = new List<GameObject>();
            List<SceneData> scenes = new List<SceneData>(s_Loaded);
            if (s_DontDestroy != null)
            {
                scenes.Add(s_DontDestroy);
            }
            foreach (SceneData scene in scenes)
            {
                foreach (GameObject root in scene.m_Roots)
                {
                    Collect(root.transform, all);
                }
            }
            return all;
        }

        private static void Collect(Transform t, List<GameObject> into)
        {
            if (t.m_GameObject.m_Destroyed)
            {
                return;
            }
            into.Add(t.m_GameObject);
            foreach (Transform child in t.m_Children)
            {
                Collect(child, into);
            }
        }

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Pending.Clear();
            s_Builders = null;
            s_Building = null;
            s_DontDestroy = null;
            sceneLoaded = null;
            s_Active = NewScene("Main");
            s_Active.isLoaded = true;
        }

        private static SceneData NewScene(string name)
        {
            SceneData data = new SceneData { handle = ++s_NextHandle, name = name };
            s_Loaded.Add(data);
            return data;
        }

        private static void ScanBuilders()
        {
            if (s_Builders != null)
            {
                return;
            }
            s_Builders = new Dictionary<string, ConstructorInfo>(StringComparer.OrdinalIgnoreCase);
            foreach (Type type in AssetScanner.TypesWith(typeof(SceneBuilderAttribute)))
            {
                if (!typeof(ISceneBuilder).IsAssignableFrom(type))
                {
                    continue;
                }
                foreach (SceneBuilderAttribute attr in type.GetCustomAttributes(typeof(SceneBuilderAttribute), false))
                {
                    s_Builders[attr.Name] = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                }
            }
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData d in s_Loaded)
            {
                if (string.Equals(d.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return new Scene(d.handle);
                }
            }
            return default;
        }

        /// <summary>
        /// The scene loads at once, inside this call. Unity instead loads it on the next frame. A
        /// name with no registered builder still gives a new, empty, loaded scene under that name.
        /// Unity logs an error and loads nothing when the scene is not in the build.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadNow(sceneName, mode);

        /// <summary>
        /// Nothing starts loading here. The request waits in s_Pending until ProcessPending runs
        /// with allowSceneActivation set. Then the whole scene loads in one step and the operation
        /// completes. Unity instead loads in the background over several frames. While activation
        /// is held back, Unity's progress stops short of done.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new PendingSceneOp { op = op, name = sceneName, mode = mode });
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(string sceneName) => UnloadNow(GetSceneByName(sceneName).Data);

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            SceneData target = scene.Data;
            if (go == null || target == null)
            {
                throw new ArgumentException("MoveGameObjectToScene needs a valid GameObject and a valid scene.");
            }
            if (go.transform.parent != null)
            {
                Debug.LogError("Gameobject is not a root in a scene");
                return;
            }
            go.m_Scene?.m_Roots.Remove(go);
            target.AddRoot(go);
            Lifecycle.Refresh(go);
        }

        internal static void MoveToDontDestroyOnLoad(GameObject root)
        {
            if (root.m_Scene == null)
            {
                return;
            }
            if (s_DontDestroy == null)
            {
                s_DontDestroy = new SceneData { handle = ++s_NextHandle, name = "DontDestroyOnLoad", isLoaded = true };
            }
            root.m_Scene.m_Roots.Remove(root);
            s_DontDestroy.AddRoot(root);
        }

        internal static void ProcessPending()
        {
            foreach (PendingSceneOp pending in s_Pending.ToArray())
            {
                if (!pending.op.allowSceneActivation)
                {
                    continue;
                }
                s_Pending.Remove(pending);
                LoadNow(pending.name, pending.mode);
                pending.op.Complete();
            }
        }

        private static void LoadNow(string sceneName, LoadSceneMode mode)
        {
            ScanBuilders();
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in s_Loaded.ToArray())
                {
                    Unload(old);
                }
            }
            SceneData data = NewScene(sceneName);
            Scene scene = new Scene(data.handle);
            if (mode == LoadSceneMode.Single || s_Active == null)
            {
                s_Active = data;
            }
            if (s_Builders.TryGetValue(sceneName, out ConstructorInfo ctor) && ctor != null)
            {
                SceneData outer = s_Building;
                s_Building = data;
                data.suspended = true;
                try
                {
                    ((ISceneBuilder)ctor.Invoke(null)).Build(scene);
                }
                catch (Exception e)
                {
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
                finally
                {
                    s_Building = outer;
                    data.suspended = false;
                }
            }
            data.isLoaded = true;
            Time.OnLevelLoaded();
            foreach (GameObject root in data.m_Roots.ToArray())
            {
                Lifecycle.Refresh(root);
            }
            sceneLoaded?.Invoke(scene, mode);
        }

        private static bool UnloadNow(SceneData data)
        {
            if (data == null || !data.isLoaded || s_Loaded.Count <= 1)
            {
                return false;
            }
            Unload(data);
            if (s_Active == data)
            {
                s_Active = s_Loaded[0];
            }
            return true;
        }

        private static void Unload(SceneData data)
        {
            foreach (GameObject root in data.m_Roots.ToArray())
            {
                Lifecycle.DestroyNow(root);
            }
            data.isLoaded = false;
            s_Loaded.Remove(data);
        }

        private sealed class PendingSceneOp
        {
            public AsyncOperation op;
            public string name;
            public LoadSceneMode mode;
        }
    }
}
