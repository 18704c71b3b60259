/*
 * Localizes a TextMeshPro dropdown's option texts once the localization service is ready. It uses
 * each option's current text as the key and upper-cases the result when inAllCaps is set. When the
 * service is not ready at injection, it subscribes to OnServiceReady and records that, so
 * OnDestroy unsubscribes only when needed.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HLocalizableTMPDropdown : MonoBehaviour
    {
        public bool inAllCaps;

        private ILocalizationService _localizationService;
        private bool _subscribed;

        [Inject]
        private void Localize(ILocalizationService localizationService)
        {
            _localizationService = localizationService;

            if (_localizationService.IsServiceReady)
            {
                LocalizeDropdown();
            }
            else
            {
                _localizationService.OnServiceReady += HandleLocalizationServiceReady;
                _subscribed = true;
            }
        }

        private void HandleLocalizationServiceReady(IService service)
        {
            LocalizeDropdown();
        }

        private void LocalizeDropdown()
        {
            TMPro.TMP_Dropdown dropDown = GetComponent<TMPro.TMP_Dropdown>();

            foreach (TMPro.TMP_Dropdown.OptionData elem in dropDown.options)
            {
                // Each option text is replaced in place, so the original key is no longer held
                // after this runs.
                elem.text = inAllCaps ? _localizationService.Get(elem.text).ToUpper() : _localizationService.Get(elem.text);
            }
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
