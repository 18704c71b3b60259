using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    public interface ISettings
    {
    }

    /// <summary>
    /// A setting that can differ per scenery and per country.
    /// </summary>
    public class ScenerySetting : ScriptableObject, ISettings
    {
    }

    public class SceneryParams
    {
        public enum TScenery
        {
            CIRCUIT,
            URBAN
        }

        public enum TLocalization
        {
            BR,
            CL,
            ES,
            MX
        }
    }

    /// <summary>
    /// The scenery's settings, each chosen for the exercise's scenery and country.
    /// </summary>
    public interface ISceneryService : ISceneService
    {
    }

    public interface IConfigurationSettings
    {
        T GetSetting<T>() where T : ScriptableObject;

        ScriptableObject GetSetting(Type type);

        void SetSetting<T>(T setting) where T : ScriptableObject;
    }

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
            _settings[typeof(T)] = setting;
        }
    }

    /// <summary>
    /// Who writes settings into the configuration.
    /// </summary>
    public interface IConfigurationSettingsWritter
    {
        void Write(IConfigurationSettings configurationSettings);
    }

    /// <summary>
    /// The settings of each scenery and country: the asset "Settings/&lt;SCENERY&gt;/&lt;COUNTRY&gt;/&lt;type&gt;",
    /// and "Settings/&lt;type&gt;" for DEFAULT in both.
    /// </summary>
    public class ScenesDataSetting : ScriptableObject
    {
        public T GetSetting<T>(string scenery, string localization) where T : ScriptableObject
        {
            return Resources.Load<T>(scenery == "DEFAULT" && localization == "DEFAULT"
                ? "Settings/" + typeof(T).Name
                : $"Settings/{scenery}/{localization}/{typeof(T).Name}");
        }
    }

    /// <summary>
    /// The scenery's camera setting.
    /// </summary>
    public class CameraScenerySetting : ScenerySetting
    {
    }
}
