/*
 * Editor-creatable asset that holds one environment modifier per TModifiers value, plus
 * allow-lists for daytimes, weathers and modifiers kept as parallel value/bool lists. GetModifier
 * is the lookup EnviroSkyManager uses for the daytime modifier. The constructor seeds missing keys
 * and list entries so a new asset covers the enum values.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.SceneryService;
using UnityEngine;
using TellaDor.Services.EnvironmentService.PostProcessing;

namespace TellaDor.Services.EnvironmentService {

    [Serializable]
    [CreateAssetMenu(fileName = "EnvironmentSetting.asset", menuName="ScenerySetting/Environment Setting", order = 2000)]
    public class EnvironmentSetting : ScenerySetting {
        [Serializable]
        public class SerializeDictionaryEnvSetting : SerializeDictionary<EnvironmentParams.TModifiers, ModifierEnvironment>{}
        
        [SerializeField]
        private SerializeDictionaryEnvSetting _setting = new SerializeDictionaryEnvSetting();

        
        /// <summary>
        /// Index i of DaytimeAllowed pairs with index i of IsDaytimeAllowed because the constructor
        /// appends both together; the weather and modifier lists follow the same rule.
        /// </summary>
        public List<EnvironmentParams.TDaytime> DaytimeAllowed = new List<EnvironmentParams.TDaytime>();
        [SerializeField]
        public List<bool> IsDaytimeAllowed = new List<bool>();
        public List<EnvironmentParams.TWeather> WeatherAllowed = new List<EnvironmentParams.TWeather>();
        [SerializeField]
        public List<bool> IsWeatherAllowed = new List<bool>();
        public List<EnvironmentParams.TModifier> ModifierAllowed = new List<EnvironmentParams.TModifier>();
        [SerializeField]
        public List<bool> IsModifierAllowed = new List<bool>();
        
        
        #region interface methods

        public bool PresetsIsExpanded { get; set; }
        
        public SerializeDictionaryEnvSetting Setting => _setting;

        /// <summary>
        /// Returns false with a logged error only when the key is absent. The constructor's null
        /// placeholders count as present, so a true result can come with a null modifier.
        /// </summary>
        public bool GetModifier(EnvironmentParams.TModifiers modifierType, out IModifierEnvironment modifierEnvironment)
        {
            if (Setting.ContainsKey(modifierType))
            {
                modifierEnvironment = Setting[modifierType];
                return true;
            }
            modifierEnvironment = null;
            Debug.LogError($"EnvironmentService No existe el preset para {modifierType}");
            return false;
        }


        public bool AllowedIsExpanded { get; set; }
        #endregion


        /// <summary>
        /// For a loaded asset, Unity writes serialized values after this constructor runs, so these
        /// act as defaults for new assets.
        /// </summary>
        public EnvironmentSetting()
        {
           
            // Stops one short of the enum length, so the last TModifiers member gets no
            // placeholder; each added entry stays null until it is assigned.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TModifiers)).Length-1; i++)
            {
                EnvironmentParams.TModifiers modifiers = (EnvironmentParams.TModifiers)i;
                if (!Setting.ContainsKey(modifiers))
                {
                    Setting.Add(modifiers, null);
                }
            }
            
            // Every daytime, weather and modifier value starts allowed.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Length; i++)
            {
                EnvironmentParams.TDaytime daytime = (EnvironmentParams.TDaytime)i;
                if (!DaytimeAllowed.Contains(daytime))
                {
                    DaytimeAllowed.Add(daytime);
                    IsDaytimeAllowed.Add(true);
                }
            }
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TWeather)).Length; i++)
            {
                EnvironmentParams.TWeather weather = (EnvironmentParams.TWeather)i;
                if (!WeatherAllowed.Contains(weather))
                {
                    WeatherAllowed.Add(weather);
                    IsWeatherAllowed.Add(true);
                }
            }
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TModifier)).Length; i++)
            {
                EnvironmentParams.TModifier modifier = (EnvironmentParams.TModifier)i;
                if (!ModifierAllowed.Contains(modifier))
                {
                    ModifierAllowed.Add(modifier);
                    IsModifierAllowed.Add(true);
                }
            }
        }
    }
}
