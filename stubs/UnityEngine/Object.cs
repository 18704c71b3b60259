// Stand-in for UnityEngine: Object, the base of engine objects, with Unity's "fake null" semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only None and NotEditable are defined here; Unity's HideFlags has more, such as
    /// HideInHierarchy and DontSave.
    /// </summary>
    [Flags]
    public enum HideFlags
    {
        None = 0,
        NotEditable = 8
    }

    public class Object
    {
        private static int s_NextInstanceId;
        internal static readonly Dictionary<int, Object> s_Registry = new Dictionary<int, Object>();

        internal int m_InstanceID;
        internal bool m_Destroyed;
        private string m_Name = string.Empty;

        public Object()
        {
            RegisterNew();
        }

        public string name
        {
            get => GetNameCore();
            set => SetNameCore(value);
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetNameCore() => m_Name;

        internal virtual void SetNameCore(string value)
        {
            m_Name = value ?? string.Empty;
        }

        internal void RegisterNew()
        {
            m_InstanceID = ++s_NextInstanceId;
            m_Destroyed = false;
            s_Registry[m_InstanceID] = this;
        }

        internal void MarkDestroyed()
        {
            m_Destroyed = true;
            s_Registry.Remove(m_InstanceID);
        }

        public int GetInstanceID() => m_InstanceID;

        public override int GetHashCode() => m_InstanceID;

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, o);
        }

        public override string ToString()
        {
            return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        private static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed;

        private static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = (object)lhs == null;
            bool rhsNull = (object)rhs == null;
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (rhsNull)
            {
                return !IsAlive(lhs);
            }
            if (lhsNull)
            {
                return !IsAlive(rhs);
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static implicit operator bool(Object exists) => IsAlive(exists);

        public static bool operator ==(Object x, Object y) => CompareBaseObjects(x, y);

        public static bool operator !=(Object x, Object y) => !CompareBaseObjects(x, y);

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsAlive(obj))
            {
                EngineLoop.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);

        /// <summary>
        /// This stub ignores allowDestroyingAssets, while Unity refuses to destroy an asset unless
        /// it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsAlive(obj))
            {
                Lifecycle.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsAlive(go))
            {
                UnityEngine.SceneManagement.SceneManager.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            Object[] found = FindObjectsOfType(type, includeInactive);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            Object[] found = FindObjectsOfType(typeof(T), includeInactive);
            T[] result = new T[found.Length];
            Array.Copy(found, result, found.Length);
            return result;
        }

        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            bool wantComponents = typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object);
            bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in UnityEngine.SceneManagement.SceneManager.AllSceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (wantGameObjects)
                {
                    result.Add(go);
                }
                if (wantComponents)
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                        {
                            result.Add(c);
                        }
                    }
                }
            }
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                foreach (Object o in new List<Object>(s_Registry.Values))
                {
                    if (!(o is Component) && !(o is GameObject) && type.IsInstanceOfType(o))
                    {
                        result.Add(o);
                    }
                }
            }
            return result.ToArray();
        }
    }
}
