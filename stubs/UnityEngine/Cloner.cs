// Stand-in for UnityEngine: Object.Instantiate, cloning a GameObject tree and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        public static Object Instantiate(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                return ClonePlain(original);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source.m_Transform, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, map);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                }
            }
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                parent.AttachChild(rt);
            }
            else if (!Resources.IsBuildingAsset)
            {
                SceneManager.CreationScene()?.AddRoot(root);
            }
            if (parent == null)
            {
                rt.SetPositionAndRotation(source.m_Transform.position, source.m_Transform.rotation);
            }
            Lifecycle.Refresh(root);
            return original is Component ? (Object)map[original] : root;
        }

        private static GameObject CloneTree(Transform src, Transform parentClone, Dictionary<object, object> map)
        {
            GameObject sg = src.m_GameObject;
            GameObject g = new GameObject(sg.name, src.GetType(), true);
            g.tag = sg.tag;
            g.layer = sg.layer;
            g.isStatic = sg.isStatic;
            g.hideFlags = sg.hideFlags;
            g.m_ActiveSelf = sg.m_ActiveSelf;
            Transform t = g.m_Transform;
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            map[sg] = g;
            map[src] = t;
            foreach (Component c in sg.m_Components)
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    map[c] = g.CreateComponent(c.GetType());
                }
            }
            parentClone?.AttachChild(t);
            foreach (Transform child in src.m_Children)
            {
                if (!child.m_GameObject.m_Destroyed)
                {
                    CloneTree(child, t, map);
                }
            }
            return g;
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !s_EngineBases.Contains(t) && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (IsSerializedField(f))
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                s_Fields[type] = fields;
            }
            return fields;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in FieldsOf(src.GetType()))
            {
                f.SetValue(dst, CloneValue(f.GetValue(src), map));
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value != null && value.GetType().IsValueType && !value.GetType().IsPrimitive && !value.GetType().IsEnum && value.GetType().IsSerializable && !IsFrameworkType(value.GetType()))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value is Delegate ? null : value;
            }
            // A plain object reached through two fields maps to one shared copy here; Unity's
            // serializer, without [SerializeReference], gives each field its own copy.
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (IsSerializable(type))
            {
                // The copy keeps the value's runtime type; Unity's serializer, without
                // [SerializeReference], rebuilds a plain class as the field's declared type.
                object copy = NewInstance(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        /// <summary>
        /// The serializer saves a public or [SerializeField] field that is not [NonSerialized],
        /// readonly or constant, of a type it saves (a nullable one too); the engine's own types
        /// (UnityEngine…, TMPro) save all their state. A copy's lists are its own;
        /// its other fields keep the values it is created with.
        /// </summary>
        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsLiteral)
            {
                return false;
            }
            string ns = f.DeclaringType.Namespace ?? string.Empty;
            if (ns.StartsWith("UnityEngine", StringComparison.Ordinal) || ns == "TMPro")
            {
                return f.FieldType == typeof(object) || IsSerializedType(f.FieldType);
            }
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializedType(f.FieldType);
        }

        private static bool IsSerializedType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializedElement(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializedElement(type.GetGenericArguments()[0]);
            }
            // A Nullable<T> field counts as saved here, though Unity's serializer does not save
            // nullable types.
            return IsSerializedElement(Nullable.GetUnderlyingType(type) ?? type);
        }

        private static bool IsSerializedElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsInterface || typeof(Delegate).IsAssignableFrom(type) || IsFrameworkType(type))
            {
                return false;
            }
            return type.IsValueType ? type.IsSerializable : IsSerializable(type);
        }

        /// <summary>
        /// A type is cloned by value when it or one of the project's base types is serializable
        /// (as the subclasses of a serializable base are saved with it).
        /// </summary>
        private static bool IsSerializable(Type type)
        {
            for (Type t = type; t != null && !IsFrameworkType(t); t = t.BaseType)
            {
                if (t.IsSerializable)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsFrameworkType(Type type)
        {
            string assembly = type.Assembly.GetName().Name ?? string.Empty;
            return assembly.StartsWith("System", StringComparison.Ordinal) || assembly.StartsWith("Microsoft", StringComparison.Ordinal) || assembly == "mscorlib" || assembly == "netstandard";
        }

        private static object NewInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }
            object o = RuntimeHelpers.GetUninitializedObject(type);
            (o as Object)?.RegisterNew();
            return o;
        }

        private static Object ClonePlain(Object original)
        {
            Object copy = (Object)NewInstance(original.GetType());
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            copy.hideFlags = original.hideFlags;
            if (copy is ScriptableObject so)
            {
                Lifecycle.AwakeScriptable(so);
            }
            return copy;
        }
    }
}
