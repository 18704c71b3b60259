using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The locutions of Locutions.xml in the streaming assets, by key.
    /// </summary>
    public class LocalizationService : ILocalizationService, IInitializable
    {
        public const string FileName = "Locutions.xml";

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public string ServiceName
        {
            get { return GetType().Name; }
        }

        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public void Initialize()
        {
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

        public string Get(string key)
        {
            string text;
            return key != null && _texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
