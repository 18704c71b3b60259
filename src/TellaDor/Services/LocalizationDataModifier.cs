/*
 * Holds the per-locale settings object that LocalizationDataSetting stores as a dictionary value;
 * it currently has one vegetation setting field.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;

namespace TellaDor.Services
{
    [Serializable]
    public class LocalizationDataModifier
    {
        [SerializeField]
        private VegetationLocalizationSetting _vegetationLocalizationSetting;

        public VegetationLocalizationSetting VegetationLocalizationSetting
        {
            get { return _vegetationLocalizationSetting; }
            set { _vegetationLocalizationSetting = value; }
        }

        public T GetSetting<T>() where T : ScriptableObject
        {
            // The type test is false for an unset field, so null is returned both when nothing is
            // assigned and when the setting is not a T.
            if (_vegetationLocalizationSetting is T)
            {
                return _vegetationLocalizationSetting as T;
            }
            return null;
        }
    }
}
