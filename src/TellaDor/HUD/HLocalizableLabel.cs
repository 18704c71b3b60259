/*
 * Localizes the sibling Text once the localization service is ready, using the current text as the
 * key and upper-casing the translation when inAllCaps is set. If the service is not ready at
 * injection, it waits on OnServiceReady; the _subscribed flag makes OnDestroy unsubscribe only in
 * that case.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HLocalizableLabel : MonoBehaviour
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
            Text text = GetComponent<Text>();
            // Overwrites the key with its translation, so the label holds the key only until this
            // runs.
            text.text = inAllCaps ? _localizationService.Get(text.text).ToUpper() : _localizationService.Get(text.text);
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
