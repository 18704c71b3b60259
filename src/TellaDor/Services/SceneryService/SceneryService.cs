/*
 * Resolves the active scenery and localization from the exercise parameters and the configured
 * country, then picks one settings asset per setting type from the scenes data, falling back
 * through DEFAULT combinations. InitializeInScene must run before GetSetting: it builds a fresh
 * type-keyed dictionary and settings container, fills both, hands the container to the
 * configuration writer, optionally moves lake water objects, and only then marks the service ready
 * and raises OnServiceReady. FinalizeInScene drops the dictionary, after which GetSetting warns
 * and returns default until the next initialization. The lower region keeps the obsolete asset
 * classes that hold one settings slot per scenery and localization pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;

using TellaDor.Configuration;
using TellaDor.Services.EnvironmentService.Shadow;

using UnityEngine;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace TellaDor.Services.SceneryService
{
    public class SceneryService : AbstractService, ISceneryService, IConfigurationSettingsWritter
    {
        private const string LogTag = "SceneryService";

        [Inject]
        private IContextService _contextService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private IConfigurationWritable _configurationWritable;

        [Inject]
        private ScenesDataSetting _scenesDataSetting;

        private IConfigurationSettings _configurationSettings;

        /// <summary>
        /// Maps each setting type to the asset chosen for it; replaced on every InitializeInScene
        /// and set to null by FinalizeInScene.
        /// </summary>
        private Dictionary<Type, ISettings> _dictionary = new Dictionary<Type, ISettings>();
        /// <summary>
        /// Fallback key for both scenery and localization, and the key pair of the base row in the
        /// scenes data.
        /// </summary>
        private const string Default = "DEFAULT";
        /// <summary>
        /// Upper-cased SCENARIO parameter, or DEFAULT when it is missing or not a TScenery name;
        /// set by GetScenaryLocalization.
        /// </summary>
        private string _scenery;
        /// <summary>
        /// Upper-cased configured country, or DEFAULT when it is empty or not a TLocalization name.
        /// </summary>
        private string _localization;


        public SceneryService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        /// <summary>
        /// The steps run in a fixed order: the scenery and localization keys must be resolved
        /// before FillScenerySettings looks them up, and DynamicWaterScenery reads
        /// BasicScenerySetting from the container the fill has just populated. Ready is flagged
        /// only after every step, so an OnServiceReady subscriber sees a filled dictionary.
        /// </summary>
        internal void InitializeInScene()
        {
            _configurationSettings = new ConfigurationSettings();
            _dictionary = new Dictionary<Type, ISettings>();
            GetScenaryLocalization();
            FillScenerySettings();
            Write(_configurationSettings);
            DynamicWaterScenery();
            IsServiceReady = true;
            if(OnServiceReady != null)
                OnServiceReady(this);
        }

        /// <summary>
        /// When the basic setting says the scenery has a lake, every DynamicWater component found
        /// has its GameObject moved into the scene named SimulationScene; otherwise nothing
        /// happens.
        /// </summary>
        private void DynamicWaterScenery()
        {
            BasicScenerySetting setting = _configurationSettings.GetSetting<BasicScenerySetting>();
            if (setting.SceneryHasLake)
            {
                var waters = UnityEngine.Object.FindObjectsOfType<LostPolygon.DynamicWaterSystem.DynamicWater>();
                foreach (var water in waters)
                {
                    SceneManager.MoveGameObjectToScene(water.gameObject, SceneManager.GetSceneByName("SimulationScene"));
                }
            }
        }

        /// <summary>
        /// The exercise configuration is not read; the scenery comes from the context service's
        /// exercise parameters instead.
        /// </summary>
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            InitializeInScene();
        }

        /// <summary>
        /// After this, GetSetting sees a null dictionary and returns default with a warning until
        /// InitializeInScene creates a new one.
        /// </summary>
        public void FinalizeInScene()
        {
            _dictionary.Clear();
            _dictionary = null;
        }

        public void OnExerciseEndInScene()
        {

        }

        /// <summary>
        /// Looks up exactly typeof(T), so asking for a base type does not find a stored derived
        /// setting. A missing type or a finalized service logs a warning and returns default(T),
        /// which is null for the setting classes.
        /// </summary>
        public T GetSetting<T>()
        {
            Type type = typeof(T);
            if (_dictionary == null || !_dictionary.ContainsKey(type))
            {
                Debug.LogWarning(string.Format("{0} No existe setting definido para {1}", LogTag, type));
                return default(T);
            }
            return (T) _dictionary[type];
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        //ServicesSettings
        public void Write(IConfigurationSettings configurationSettings)
        {
            _configurationWritable.Write(this, configurationSettings);
        }

        /// <summary>
        /// Each key is kept, upper-cased, only if its upper-case form is one of the enum's names,
        /// so matching ignores case; a missing parameter, an empty country or an unknown name falls
        /// back to DEFAULT.
        /// </summary>
        private void GetScenaryLocalization()
        {
            // The || short-circuits, so when the parameter is absent _scenery stays null and
            // ToUpper is never called on it; the log line uses ?. for the same reason.
            if (!_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out _scenery)
                || !Enum.GetNames(typeof(SceneryParams.TScenery)).Contains(_scenery.ToUpper()))
            {
                Debug.LogWarning("SceneryService No existe " + _scenery?.ToUpper() + " por lo tanto se establece escenario DEFAULT");
                _scenery = Default;
            }
            else
                _scenery = _scenery.ToUpper();

            _localization = _configuration.Country;
            // An empty country goes straight to DEFAULT without the enum check.
            if (_configuration.Country == "" || !Enum.GetNames(typeof(SceneryParams.TLocalization)).Contains(_localization.ToUpper()))
            {
                Debug.LogWarning("SceneryService No existe " + _localization + " por lo tanto se establece localizacion DEFAULT");
                _localization = Default;
            }
            else
                _localization = _localization.ToUpper();

        }

        /// <summary>
        /// Builds a layered setting: the DEFAULT/DEFAULT asset is added first, then merged with the
        /// scenery-only, localization-only and full combinations in that order. Each
        /// ConfigureSetting call merges onto the same default, not onto the previous result, so the
        /// last non-null override alone wins; e.g. with both a scenery-only and a full match, only
        /// the full match's values end up over the default. Dictionary.Add throws if typeof(T) is
        /// already present, so T must not be stored yet.
        /// </summary>
        private void ConfigSetting<T>() where T : ScenerySetting
        {
            T defaultSetting = _scenesDataSetting.GetSetting<T>(Default, Default);
            if (defaultSetting == null)
            {
                Debug.LogWarning(string.Format("{0} No existe {1} default ", LogTag, typeof(T)));
            }
            else
            {
                _dictionary.Add(typeof(T), defaultSetting);
            }

            // With both keys DEFAULT, every further lookup would return the same default asset, so
            // it stops here.
            if (_scenery == Default && _localization == Default)
                return;

            T setting = _scenesDataSetting.GetSetting<T>(_scenery, Default);
            ConfigureSetting<T>(defaultSetting, setting);

            setting = _scenesDataSetting.GetSetting<T>(Default, _localization);
            ConfigureSetting<T>(defaultSetting, setting);

            setting = _scenesDataSetting.GetSetting<T>(_scenery, _localization);
            ConfigureSetting<T>(defaultSetting, setting);
        }

        /// <summary>
        /// A null override is logged and ignored. When the type is already stored, its entry
        /// becomes a merged copy of setting and the override; otherwise the override itself is
        /// stored unmerged.
        /// </summary>
        private void ConfigureSetting<T>(T setting, T settingOverride) where T : ScenerySetting
        {
            if (settingOverride == null)
            {
                Debug.LogWarning(string.Format("{0} No existe {1} para la configuracion {2} {3}", LogTag, typeof(T), _scenery, _localization));
                return;
            }

            if (_dictionary.ContainsKey(typeof(T)))
                _dictionary[typeof(T)] = OverrideSetting(setting, settingOverride);
            else
                _dictionary.Add(typeof(T), settingOverride);
        }

        /// <summary>
        /// Clones the default with ScriptableObject.Instantiate so the shared asset is left
        /// unchanged, then copies each instance field from the override, pairing fields by their
        /// position in the two GetFields arrays. Only a null value keeps the default: value-type
        /// fields box to non-null and are always copied, so an override's 0 or false replaces the
        /// default. GetFields on the runtime type returns no private fields declared in base
        /// classes, so those keep the cloned default values.
        /// </summary>
        private T OverrideSetting<T>(T settingDefault, T settingToOverride) where T : ScriptableObject
        {
            T newObject = ScriptableObject.Instantiate(settingDefault);
            var defaultFields = newObject.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var fieldsToOverride = settingToOverride.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            for (int i =0; i < defaultFields.Length; i++)
            {
                var newValue = fieldsToOverride[i].GetValue(settingToOverride);
                if(newValue != null)
                    defaultFields[i].SetValue(newObject, newValue);
            }
            return newObject;
        }

        /// <summary>
        /// Each type is resolved on its own; a type with no asset in any combination is simply
        /// absent, and GetSetting for it then warns and returns default.
        /// </summary>
        private void FillScenerySettings()
        {
            AddFilteredSetting<BasicScenerySetting>();
            AddFilteredSetting<EnvironmentService.EnvironmentSetting>();
            AddFilteredSetting<EnvironmentService.EnviroSkySetting>();
            AddFilteredSetting<TrafficSetting>();
            AddFilteredSetting<EnvironmentService.PostProcessing.PostProcessingSetting>();              
            AddFilteredSetting<ShadowSetting>();              
            AddFilteredSetting<VegetationSetting>();
            AddFilteredSetting<CameraScenerySetting>();
            AddFilteredSetting<TrafficSpeedsSetting>();
            AddFilteredSetting<MinimapSetting>();
        }

        /// <summary>
        /// Takes the first asset found in the order scenery+localization, DEFAULT+localization,
        /// scenery+DEFAULT, DEFAULT+DEFAULT, so a localization-only match outranks a scenery-only
        /// one. The chosen asset goes into both the container and the dictionary, and the indexer
        /// overwrites any earlier entry for T instead of throwing. ScenerySetting is a
        /// ScriptableObject here, so if(setting) uses Unity's object test, false for null or
        /// destroyed assets.
        /// </summary>
        private void AddFilteredSetting<T>() where T : ScenerySetting
        {
            T setting = _scenesDataSetting.GetSetting<T>(_scenery, _localization);
            if(setting)
            {
                _configurationSettings.SetSetting(setting);
                _dictionary[typeof(T)] = setting;
                return;
            }
            setting = _scenesDataSetting.GetSetting<T>(Default, _localization);
            if (setting)
            {
                _configurationSettings.SetSetting(setting);
                _dictionary[typeof(T)] = setting;
                return;
            }
            setting = _scenesDataSetting.GetSetting<T>(_scenery, Default);
            if (setting)
            {
                _configurationSettings.SetSetting(setting);
                _dictionary[typeof(T)] = setting;
                return;
            }
            setting = _scenesDataSetting.GetSetting<T>(Default, Default);
            if (setting)
            {
                _configurationSettings.SetSetting(setting);
                _dictionary[typeof(T)] = setting;
            }
        }
    }

    #region OldClasses
    /// <summary>
    /// Holds one optional asset per setting type for a single scenery and localization pair; a null
    /// slot means that pair has no setting of that type.
    /// </summary>
    [Serializable]
    public class ScenesLocalizedData
    {
        [SerializeField] public string scenary;
        [SerializeField] public string localization;

        [SerializeField]
        private EnvironmentService.EnvironmentSetting _envSetting;

        [SerializeField]
        private TrafficSetting _trafficSetting;

        [SerializeField]
        private EnvironmentService.EnviroSkySetting _enviroSkySettings;

        [SerializeField]
        private EnvironmentService.PostProcessing.PostProcessingSetting _postProcessingSetting;

        [SerializeField]
        private ShadowSetting _shadowSetting;

        [SerializeField]
        private VegetationSetting _vegetationSetting;

        [SerializeField] private MinimapSetting _minimapSetting;

        public ScenesLocalizedData(string scenary, string localization)
        {
            this.scenary = scenary;
            this.localization = localization;
        }

        /// <summary>
        /// Two entries are equal when both keys match by case-sensitive string comparison;
        /// List.Remove in ScenesData relies on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            ScenesLocalizedData data = obj as ScenesLocalizedData;
            return scenary.Equals(data.scenary) && localization.Equals(data.localization);
        }
        /// <summary>
        /// Returns the first slot whose object is a T, checking slots in the listed order; null
        /// slots fail the is test and are skipped. A type that no slot object is or derives from
        /// yields null.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            if ((object)_envSetting is T) return _envSetting as T;
            if ((object)_enviroSkySettings is T) return _enviroSkySettings as T;
            if ((object)_trafficSetting is T) return _trafficSetting as T;
            if ((object)_postProcessingSetting is T) return _postProcessingSetting as T;
            if ((object)_minimapSetting is T) return _minimapSetting as T;
            if ((object)_shadowSetting is T) return _shadowSetting as T;
            if ((object)_vegetationSetting is T) return _vegetationSetting as T;
        
            return default(T);
        }
    }

    /// <summary>
    /// Grid of ScenesLocalizedData entries, one per pair of listed scenery and localization; adding
    /// or removing a name updates the list and the matching entries together.
    /// </summary>
    [Serializable]
    [Obsolete]
    public class ScenesData : ScriptableObject
    {
        [SerializeField]
        private List<ScenesLocalizedData> _data;

        [SerializeField]
        private List<string> _scenariesList;

        [SerializeField]
        private List<string> _localizationsList;

        public List<string> ScenariesList
        {
            get { return _scenariesList; }
        }

        public List<string> LocalizationsList
        {
            get { return _localizationsList; }
        }

        private string _default = "DEFAULT";

        /// <summary>
        /// Seeds the grid with DEFAULT in both lists and the DEFAULT/DEFAULT entry that the
        /// parameterless GetSetting reads.
        /// </summary>
        public ScenesData()
        {
            _scenariesList = new List<string>();
            _localizationsList = new List<string>();
            _data = new List<ScenesLocalizedData>();
            ScenariesList.Add(_default);
            LocalizationsList.Add(_default);
            Data.Add(new ScenesLocalizedData(_default, _default));
        }

        public List<ScenesLocalizedData> Data
        {
            get { return _data; }
        }

        public bool ScenaryContains(string scenary)
        {
            return _scenariesList.Contains(scenary);
        }

        public bool LocalizationContains(string localization)
        {
            return _localizationsList.Contains(localization);
        }

        /// <summary>
        /// A duplicate name is ignored; otherwise one entry is added per existing localization,
        /// e.g. with DEFAULT and two other localizations, three entries.
        /// </summary>
        public void AddScene(string scene)
        {
            if (ScenariesList.Contains(scene))
                return;
            ScenariesList.Add(scene);
            foreach (var loc in LocalizationsList)
            {
                Data.Add(new ScenesLocalizedData(scene, loc));
            }
            SetDirtyAsset();
        }

        /// <summary>
        /// Mirrors AddScene: one new entry per existing scenery, duplicates ignored.
        /// </summary>
        public void AddLocalization(string loc)
        {
            if (LocalizationsList.Contains(loc))
                return;
            LocalizationsList.Add(loc);
            foreach (var sce in ScenariesList)
            {
                Data.Add(new ScenesLocalizedData(sce, loc));
            }
            SetDirtyAsset();
        }

        /// <summary>
        /// Walks Data backwards so removing an entry does not shift entries still to be visited.
        /// </summary>
        public void RemoveScene(string scene)
        {
            if (!ScenariesList.Contains(scene))
                return;
            ScenariesList.Remove(scene);
            for (int i = Data.Count - 1; i >= 0; i--)
            {
                if (Data[i].scenary == scene)
                    Data.Remove(Data[i]);
            }
            SetDirtyAsset();
        }

        public void RemoveLocalization(string localization)
        {
            if (!LocalizationsList.Contains(localization))
                return;
            LocalizationsList.Remove(localization);
            for (int i = Data.Count - 1; i >= 0; i--)
            {
                if (Data[i].localization == localization)
                    Data.Remove(Data[i]);
            }
            SetDirtyAsset();
        }

        private void SetDirtyAsset()
        {
        }

        /// <summary>
        /// First throws InvalidOperationException if the DEFAULT/DEFAULT entry has been removed.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            return Data.First(i => i.scenary == _default && i.localization == _default).GetSetting<T>();
        }

        /// <summary>
        /// First throws InvalidOperationException when no entry has this exact pair, e.g. a name
        /// never added through AddScene or AddLocalization.
        /// </summary>
        public T GetSetting<T>(string scenary, string localization) where T : ScriptableObject
        {
            return Data.First(i => i.scenary == scenary && i.localization == localization).GetSetting<T>();
        }
    }

    #endregion
}
