/*
 * A ScriptableObject asset that maps each locale to a LocalizationDataModifier through a
 * serializable dictionary. The constructor seeds one entry per locale, and Add and Remove keep at
 * most one entry per locale. The lookup methods build a temporary key for the requested locale and
 * rely on the dictionary's comparer to match it by locale alone. Lookups return null instead of
 * throwing when the locale is missing.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The data to set
    /// </summary>
    [Serializable, CreateAssetMenu(fileName = "LocalizationDataSetting.asset", menuName = "LocalizationSetting/LocalizationData Setting", order = 2000)]
    public class LocalizationDataSetting : ScriptableObject
    {
        [SerializeField]
        private SerializeDictionaryScenesData _setting = new SerializeDictionaryScenesData();

        public SerializeDictionary<LocalizationDataKey, LocalizationDataModifier> Setting
        {
            get { return _setting; }
        }

        /// <summary>
        /// Create
        /// </summary>
        public LocalizationDataSetting()
        {
            // Loop indices are cast straight to the enum, which is correct only while
            // TLocalization keeps default sequential values. Its five members seed DEFAULT through
            // MX, values 0 to 4.
            for (var i = 0; i < Enum.GetNames(typeof(LocalizationParams.TLocalization)).Length; i++)
            {
                var localization = (LocalizationParams.TLocalization)i;
                Add(localization);
            }
        }

        public void Add(LocalizationParams.TLocalization localization)
        {
            var key = new LocalizationDataKey(localization);
            // The guard lets repeated calls for the same locale keep the existing modifier instead
            // of throwing on a duplicate key.
            if (!Setting.ContainsKey(key))
            {
                Setting.Add(key, new LocalizationDataModifier());
            }
        }

        public void Remove(LocalizationParams.TLocalization localization)
        {
            var key = new LocalizationDataKey(localization);
            if (Setting.ContainsKey(key))
            {
                Setting.Remove(key);
            }
        }

        public T GetSetting<T>(LocalizationParams.TLocalization localization) where T : ScriptableObject
        {
            var key = new LocalizationDataKey(localization);

            LocalizationDataModifier destinationSetting;

            if (!Setting.TryGetValue(key, out destinationSetting))
            {
                return null;
            }

            // Returns null when the locale has no entry, and also when its stored setting is not a
            // T.
            return destinationSetting.GetSetting<T>();
        }

        public LocalizationDataModifier GetDataModifier(LocalizationParams.TLocalization localization)
        {
            var key = new LocalizationDataKey(localization);
            LocalizationDataModifier destinationSetting;
            if (!Setting.TryGetValue(key, out destinationSetting))
            {
                return null;
            }
            return destinationSetting;
        }

        #region Serialization pseudo-class

        /// <summary>
        /// Class that serialize dictionary by using pseudo class
        /// </summary>
        [Serializable]
        public class SerializeDictionaryScenesData : SerializeDictionary<LocalizationDataKey, LocalizationDataModifier>
        {
            /// <summary>
            /// Passing the locale comparer to the base is what lets keys built on the fly match
            /// stored ones.
            /// </summary>
            public SerializeDictionaryScenesData()
                : base(new LocalizationDataKey.EqualityComparer())
            {
            }
        }
        #endregion
    }
}
