/*
 * Identifies one localization entry in a settings dictionary. The key holds the locale enum, the
 * locale's name as a string and an editor expansion flag. Its nested comparer treats two keys as
 * equal whenever their locales match, so a key built on the spot finds an existing entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Class that defines unique keys to customize setting
    /// </summary>
    [Serializable]
    public class LocalizationDataKey
    {
        [SerializeField]
        private string _id;

        [SerializeField]
        private LocalizationParams.TLocalization _localization;

        /// <summary>
        /// A display flag only; it plays no part in equality or hashing.
        /// </summary>
        [SerializeField]
        private bool _isExpanded;

        public LocalizationDataKey()
        {
            ChangeKey(LocalizationParams.TLocalization.DEFAULT);
        }

        public LocalizationDataKey(LocalizationParams.TLocalization localization)
        {
            ChangeKey(localization);
        }

        /// <summary>
        /// Change the model key
        /// </summary>
        /// <param name="localization">Location</param>
        public void ChangeKey(LocalizationParams.TLocalization localization)
        {
            // Formatting an enum with {0} gives the member name, so BR yields the id "BR". The id
            // is rebuilt on every change so it always matches _localization.
            _id = string.Format("{0}", localization);

            _localization = localization;
        }


        public LocalizationParams.TLocalization Localization
        {
            get { return _localization; }
        }

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        #region Comparer for dictionary

        /// <summary>The comparer.</summary>
        public class EqualityComparer : IEqualityComparer<LocalizationDataKey>
        {
            public bool Equals(LocalizationDataKey x, LocalizationDataKey y)
            {
                // Reference equality covers the same instance or two nulls. Otherwise only the
                // locale is compared, and _id and _isExpanded are ignored.
                return x == y || x.Localization == y.Localization;
            }

            public int GetHashCode(LocalizationDataKey obj)
            {
                // Hashes by the enum's integer value, so MX hashes to 4, which agrees with Equals
                // comparing only the locale.
                return (int)obj.Localization;
            }
        }
        #endregion
    }
}
