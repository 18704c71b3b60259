// Stand-in for UnityEngine: Resources, loading assets from builders that the project registers (a built prefab's network identities take its path as their asset id).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public interface IResourceBuilder
    {
        Object Build();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ResourceAssetAttribute : Attribute
    {
        public ResourceAssetAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    internal static class AssetScanner
    {
        public static IEnumerable<Type> TypesWith(Type attributeType)
        {
            List<Type> found = new List<Type>();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                string n = assembly.GetName().Name ?? string.Empty;
                if (assembly.IsDynamic || n.StartsWith("System", StringComparison.Ordinal) || n.StartsWith("Microsoft", StringComparison.Ordinal) || n == "mscorlib" || n == "netstandard")
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type t in types)
                {
                    try
                    {
                        if (t != null && t.IsClass && !t.IsAbstract && t.IsDefined(attributeType, false))
                        {
                            found.Add(t);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return found;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static Dictionary<string, Type> s_Builders;
        private static readonly Dictionary<Type, Object> s_Built = new Dictionary<Type, Object>();
        private static int s_BuildingDepth;

        private static readonly Type[] s_ArtTypes = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(Material), typeof(AudioClip), typeof(U2D.SpriteAtlas) };

        internal static bool IsBuildingAsset => s_BuildingDepth > 0;

        internal static void Reset()
        {
            s_Cache.Clear();
            s_Placeholders.Clear();
            s_Built.Clear();
            s_Builders = null;
            s_BuildingDepth = 0;
        }

        private static string Normalize(string path) => (path ?? string.Empty).Replace('\\', '/').Trim().Trim('/');

        private static void ScanBuilders()
        {
            if (s_Builders != null)
            {
                return;
            }
            s_Builders = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (Type type in AssetScanner.TypesWith(typeof(ResourceAssetAttribute)))
            {
                if (typeof(IResourceBuilder).IsAssignableFrom(type))
                {
                    foreach (ResourceAssetAttribute attr in type.GetCustomAttributes(typeof(ResourceAssetAttribute), false))
                    {
                        s_Builders[Normalize(attr.Path)] = type;
                    }
                }
            }
        }

        public static void Register(string path, Object asset)
        {
            s_Cache[Normalize(path)] = asset;
        }

        private static Object LoadAsset(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached) && cached)
            {
                return cached;
            }
            ScanBuilders();
            if (!s_Builders.TryGetValue(path, out Type builderType))
            {
                return null;
            }
            if (!s_Built.TryGetValue(builderType, out Object asset) || !asset)
            {
                s_BuildingDepth++;
                try
                {
                    IResourceBuilder builder = (IResourceBuilder)Activator.CreateInstance(builderType, true);
                    asset = builder.Build();
                    foreach (Networking.NetworkIdentity identity in asset is GameObject built ? built.GetComponentsInChildren<Networking.NetworkIdentity>(true) : new Networking.NetworkIdentity[0])
                    {
                        identity.assetId.value = identity.assetId.value ?? path;
                    }
                }
                finally
                {
                    s_BuildingDepth--;
                }
                s_Built[builderType] = asset;
            }
            if (asset)
            {
                s_Cache[path] = asset;
            }
            return asset;
        }

        private static Object AsType(Object asset, Type type)
        {
            if (asset == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(asset))
            {
                return asset;
            }
            if (asset is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            Object found = AsType(LoadAsset(key), systemTypeInstance);
            // Unity returns null when nothing is found at the path. This stub does so only for
            // types outside s_ArtTypes. For those art types it returns a placeholder instead.
            if (found != null || Array.IndexOf(s_ArtTypes, systemTypeInstance) < 0)
            {
                return found;
            }
            // The placeholder is keyed by type and path and built once. It is rebuilt only if it
            // was destroyed. For example, Load<Sprite>("UI/Icons/star") with no builder or
            // registered asset returns a new Sprite named "star". Later calls for that type and
            // path return that same Sprite. Unity would return null here.
            string placeholderKey = systemTypeInstance.FullName + ":" + key;
            if (!s_Placeholders.TryGetValue(placeholderKey, out Object placeholder) || !placeholder)
            {
                placeholder = (Object)Activator.CreateInstance(systemTypeInstance, true);
                int slash = key.LastIndexOf('/');
                placeholder.name = slash >= 0 ? key.Substring(slash + 1) : key;
                s_Placeholders[placeholderKey] = placeholder;
            }
            return placeholder;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            ScanBuilders();
            string folder = Normalize(path);
            HashSet<string> keys = new HashSet<string>(s_Builders.Keys, StringComparer.OrdinalIgnoreCase);
            keys.UnionWith(s_Cache.Keys);
            List<string> sorted = new List<string>(keys);
            sorted.Sort(StringComparer.OrdinalIgnoreCase);
            List<Object> result = new List<Object>();
            foreach (string key in sorted)
            {
                if (folder.Length == 0 || string.Equals(key, folder, StringComparison.OrdinalIgnoreCase) || key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase))
                {
                    Object asset = AsType(LoadAsset(key), systemTypeInstance);
                    if (asset != null && !result.Contains(asset))
                    {
                        result.Add(asset);
                    }
                }
            }
            return result.ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            Object[] all = FindObjectsOfTypeAll(typeof(T));
            T[] result = new T[all.Length];
            Array.Copy(all, result, all.Length);
            return result;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (Object o in new List<Object>(Object.s_Registry.Values))
            {
                if (type.IsInstanceOfType(o) && !o.m_Destroyed)
                {
                    result.Add(o);
                }
            }
            result.Sort((a, b) => a.m_InstanceID.CompareTo(b.m_InstanceID));
            Object[] typed = (Object[])Array.CreateInstance(type, result.Count);
            result.CopyTo(typed);
            return typed;
        }

        /// <summary>
        /// The operation is already complete when returned, and no asset is freed. In Unity, assets
        /// with no references are unloaded in the background before the operation finishes.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
