/*
 * Stores one ScriptableObject per type key and returns it, or null, when asked for exactly that
 * type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    public class ConfigurationSettings : IConfigurationSettings
    {
        private readonly Dictionary<Type, ScriptableObject> _settings = new Dictionary<Type, ScriptableObject>();

        public T GetSetting<T>() where T : ScriptableObject
        {
            return (T)GetSetting(typeof(T));
        }

        public ScriptableObject GetSetting(Type type)
        {
            return _settings.TryGetValue(type, out ScriptableObject setting) ? setting : null;
        }

        public void SetSetting<T>(T setting) where T : ScriptableObject
        {
            // Keyed by the compile-time T, so a subclass passed as its base is found only under
            // the base; a later call replaces an earlier one.
            _settings[typeof(T)] = setting;
        }
    }
}
