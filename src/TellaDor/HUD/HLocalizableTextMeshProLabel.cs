/*
 * Localizes the sibling TextMeshProUGUI label once the localization service is ready. It uses the
 * current text as the key and passes the translation through GetFormattedString. A service that is
 * not ready at injection is handled by subscribing to OnServiceReady, and _subscribed tells
 * OnDestroy whether to unsubscribe.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HLocalizableTextMeshProLabel : MonoBehaviour
    {
        public bool inAllCaps;
        public bool OnlyFirstInCap;

        private ILocalizationService _localizationService;
        private bool _subscribed;

        [Inject]
        private void Localize(ILocalizationService localizationService)
        {
            _localizationService = localizationService;

            if (_localizationService.IsServiceReady)
            {
                LocalizeLabel();
            }
            else
            {
                _localizationService.OnServiceReady += HandleLocalizationServiceReady;
                _subscribed = true;
            }
        }

        private void HandleLocalizationServiceReady(IService service)
        {
            LocalizeLabel();
        }

        private void LocalizeLabel()
        {
            TMPro.TextMeshProUGUI text = GetComponent<TMPro.TextMeshProUGUI>();
            text.text = GetFormattedString(_localizationService.Get(text.text));
        }

        /// <summary>
        /// inAllCaps takes precedence over OnlyFirstInCap. With only OnlyFirstInCap set, the first
        /// character is upper-cased and the rest lower-cased: "hELLO World" becomes "Hello world",
        /// and a single "a" becomes "A". With neither flag set, or an empty string under
        /// OnlyFirstInCap, the text is returned unchanged.
        /// </summary>
        private string GetFormattedString(string localizedString)
        {
            if (inAllCaps)
            {
                return localizedString.ToUpper();
            }
            else if (OnlyFirstInCap && localizedString.Length > 0)
            {
                string strBegin = localizedString[0].ToString().ToUpper();

                if (localizedString.Length > 1)
                {
                    return strBegin + localizedString.Substring(1).ToLower();
                }
                else
                {
                    return strBegin;
                }
            }

            return localizedString;
        }

        private void OnDestroy()
        {
            if (_subscribed)
            {
                _localizationService.OnServiceReady -= HandleLocalizationServiceReady;
            }
        }
    }
}
