/*
 * Keeps the lightning flag of the active lightning-storm weather preset in step with the camera's
 * ceiling state, switching it off while under a ceiling and setting it back on when another preset
 * takes over.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnviroSkyCeilingManager
    {
        private EnviroWeatherPreset _lastPreset;
        private bool _isLightningStorm = true;
        private const bool RestoreLighting = true;
        public void CheckCeiling(EnviroWeatherPreset preset)
        {
            if (_lastPreset)
            {
                // Restoring first means that reapplying the same preset still sees its flag true
                // at the check below.
                _lastPreset.isLightningStorm = RestoreLighting;
            }
            if (preset.isLightningStorm)
            {
                _lastPreset = preset;
                _lastPreset.isLightningStorm = _isLightningStorm;
            }
            else
            {
                _lastPreset = null;
            }
        }

        /// <summary>
        /// Being under a ceiling turns lightning off.
        /// </summary>
        public void OnCeilingChanged(bool isUnderCeiling)
        {
            _isLightningStorm = !isUnderCeiling;
            if (_lastPreset)
            {
                _lastPreset.isLightningStorm = _isLightningStorm;
            }
        }
    }
}
