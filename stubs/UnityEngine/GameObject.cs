// Stand-in for UnityEngine: GameObject, the node that holds a Transform and components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static GameObject s_Attaching;

        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal SceneData m_Scene;
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;
        private string m_Tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            Type transformType = typeof(Transform);
            foreach (Type t in components)
            {
                if (typeof(Transform).IsAssignableFrom(t))
                {
                    transformType = t;
                }
            }
            Init(name, transformType);
            SceneData scene = Resources.IsBuildingAsset ? null : SceneManager.CreationScene();
            if (scene != null)
            {
                scene.AddRoot(this);
            }
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    AddComponent(t);
                }
            }
        }

        internal GameObject(string name, Type transformType, bool detached)
        {
            Init(name, transformType);
        }

        private void Init(string objectName, Type transformType)
        {
            name = objectName;
            m_Transform = (Transform)CreateComponent(transformType);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public string tag
        {
            get => m_Tag;
            // Any string is stored here, and CompareTag only compares strings, while Unity throws
            // when a tag not defined in the project's tag list is set.
            set => m_Tag = value;
        }

        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public Scene scene
        {
            get
            {
                SceneData data = RootScene;
                return data == null ? default : new Scene(data.handle);
            }
        }

        internal SceneData RootScene => m_Transform.root.m_GameObject.m_Scene;

        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
            {
                return;
            }
            m_ActiveSelf = value;
            Lifecycle.Refresh(this);
        }

        /// <summary>
        /// A script without a parameterless constructor is created as the engine does: only the
        /// constructors of its bases that have one run.
        /// </summary>
        private static Component NewComponent(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            if (type.GetConstructor(flags, null, Type.EmptyTypes, null) != null)
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            object component = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            Type baseType = type.BaseType;
            while (baseType.GetConstructor(flags, null, Type.EmptyTypes, null) == null)
            {
                baseType = baseType.BaseType;
            }
            baseType.GetConstructor(flags, null, Type.EmptyTypes, null).Invoke(component, null);
            return (Component)component;
        }

        /// As the serializer does, a serialized field of a [Serializable] class type is never null.
        /// </summary>
        private static void CreateSerializedObjects(Component component)
        {
            Type type = component.GetType();
            if (!s_SerializedObjectFields.TryGetValue(type, out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type ft = field.FieldType;
                        if ((field.IsPublic || field.IsDefined(typeof(SerializeField), true)) && ft.IsClass && !ft.IsAbstract && ft.IsDefined(typeof(SerializableAttribute), false)
                            && ft.Assembly == typeof(GameObject).Assembly && !typeof(Object).IsAssignableFrom(ft) && !ft.IsGenericType && ft.GetConstructor(Type.EmptyTypes) != null)
                        {
                            fields.Add(field);
                        }
                    }
                }
                s_SerializedObjectFields[type] = fields;
            }
            foreach (FieldInfo field in fields)
            {
                if (field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        private static readonly Dictionary<Type, List<FieldInfo>> s_SerializedObjectFields = new Dictionary<Type, List<FieldInfo>>();

        internal Component CreateComponent(Type type)
        {
            GameObject previous = s_Attaching;
            s_Attaching = this;
            Component c;
            try
            {
                c = NewComponent(type);
            }
            finally
            {
                s_Attaching = previous;
            }
            CreateSerializedObjects(c);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            // Every Transform type is refused here, whereas Unity lets
            // AddComponent<RectTransform>() replace the plain Transform of a game object.
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because it disallows multiple components of its type.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only m_Type0 of each RequireComponent is read here, while Unity adds every type
                // the attribute names, up to three.
                Type needed = req.m_Type0;
                if (needed != null && !typeof(Transform).IsAssignableFrom(needed) && !needed.IsAbstract && GetComponent(needed) == null)
                {
                    AddComponent(needed);
                }
            }
            Component c = CreateComponent(componentType);
            Lifecycle.SyncComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    results.Add(t);
                }
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            object found = FindInChildren(this, typeof(T), includeInactive, true);
            return found == null ? default : (T)found;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive) => FindInChildren(this, type, includeInactive, true);

        /// <summary>
        /// The object asked is always searched; its children only while active, unless inactive
        /// ones are included.
        /// </summary>
        private static Component FindInChildren(GameObject go, Type type, bool includeInactive, bool self = false)
        {
            if (self || includeInactive || go.activeInHierarchy)
            {
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Component c = FindInChildren(child.m_GameObject, type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(this, includeInactive, results);
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is T t && !c.m_Destroyed)
                    {
                        results.Add(t);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectInChildren(child.m_GameObject, includeInactive, results);
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            object found = GetComponentInParent(typeof(T), includeInactive);
            return found == null ? default : (T)found;
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                {
                    Component c = t.m_GameObject.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                {
                    foreach (Component c in t.m_GameObject.m_Components)
                    {
                        if (c is T found && !c.m_Destroyed)
                        {
                            result.Add(found);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool absolute = name.StartsWith("/");
            foreach (GameObject go in SceneManager.AllSceneObjects())
            {
                if (go.activeInHierarchy && MatchesPath(go, parts, absolute))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(GameObject go, string[] parts, bool absolute)
        {
            Transform t = go.m_Transform;
            int i = parts.Length - 1;
            for (; i >= 0 && parts[i].Length > 0; i--)
            {
                if (t == null || t.m_GameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !absolute || t == null;
        }

        /// <summary>
        /// A tag the project does not define gives an empty array here, whereas Unity throws a
        /// UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in SceneManager.AllSceneObjects())
            {
                if (go.activeInHierarchy && go.m_Tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }
    }
}
