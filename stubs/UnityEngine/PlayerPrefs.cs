// Stand-in for UnityEngine: PlayerPrefs, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetFloat(string key, float value) => s_Values[key] = value;

        public static float GetFloat(string key, float defaultValue = 0f) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static void DeleteAll() => s_Values.Clear();

        public static void Save()
        {
        }
    }
}
