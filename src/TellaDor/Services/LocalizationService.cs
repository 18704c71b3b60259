/*
 * During Zenject initialization, loads key-to-text pairs from the XML file in streaming assets and
 * then raises the ready event. Get looks texts up, and AddText merges more pairs over them.
 * GetSetting picks a per-country ScriptableObject from a resources asset.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The locutions of Locutions.xml in the streaming assets, by key, and the settings of the
    /// product's country ("Settings/LocalizationDataSetting").
    /// </summary>
    public class LocalizationService : ILocalizationService, IInitializable
    {
        public const string FileName = "Locutions.xml";

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        [Inject]
        private TellaDor.Configuration.IConfiguration _configuration = default;

        public string ServiceName
        {
            get { return GetType().Name; }
        }

        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public void Initialize()
        {
            // The key and text attributes of each Locution element are read, and a later duplicate
            // key overwrites an earlier one. A missing or malformed file makes Load throw before
            // the service is marked ready.
            foreach (var locution in XDocument.Load(Path.Combine(Application.streamingAssetsPath, FileName)).Root.Elements("Locution"))
            {
                _texts[(string)locution.Attribute("key")] = (string)locution.Attribute("text");
            }
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void AddText(Dictionary<string, string> texts)
        {
            foreach (var text in texts)
            {
                _texts[text.Key] = text.Value;
            }
        }

        public T GetSetting<T>() where T : ScriptableObject
        {
            var data = Resources.Load<LocalizationDataSetting>("Settings/LocalizationDataSetting");
            // The configured country is parsed into the enum without regard to case. An unknown
            // country falls back to DEFAULT, and so does a country with no setting of type T.
            if (!System.Enum.TryParse(_configuration.Country, true, out LocalizationParams.TLocalization country))
            {
                country = LocalizationParams.TLocalization.DEFAULT;
            }
            return data.GetSetting<T>(country) ?? data.GetSetting<T>(LocalizationParams.TLocalization.DEFAULT);
        }

        public string Get(string key)
        {
            string text;
            // A missing key returns the key itself, so untranslated text shows as its key; a null
            // key returns null.
            return key != null && _texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
