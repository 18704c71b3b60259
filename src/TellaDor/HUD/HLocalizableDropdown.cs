/*
 * Localizes a Dropdown's option texts once the localization service is ready. It uses each
 * option's current text as the key and upper-cases the result when inAllCaps is set. If the
 * service is not ready at injection, it subscribes to OnServiceReady and records that, so
 * OnDestroy unsubscribes only when it did subscribe.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HLocalizableDropdown : MonoBehaviour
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
            Dropdown dropDown = GetComponent<Dropdown>();

            foreach (Dropdown.OptionData elem in dropDown.options)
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
