// Stand-in for UnityEngine: PlayerPrefs, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => s_Values[key] = value;

        public static void SetFloat(string key, float value) => s_Values[key] = value;

        public static void SetString(string key, string value) => s_Values[key] = value;

        public static int GetInt(string key, int defaultValue = 0) => s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => s_Values.ContainsKey(key);

        public static void DeleteKey(string key) => s_Values.Remove(key);

        public static void DeleteAll() => s_Values.Clear();

        public static void Save()
        {
        }
    }
}
