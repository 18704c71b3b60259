/*
 * A result row: ID and LocutionKey attributes plus a Data string array, with a localized copy
 * helper.
 */
using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [Serializable]
    public class ResultsParamValue
    {
        [XmlAttribute]
        public string ID;

        [XmlAttribute]
        public string LocutionKey;

        public string[] Data;

        /// <summary>
        /// A copy whose locution is the localized text.
        /// </summary>
        public ResultsParamValue CloneLocalized(TellaDor.Services.ILocalizationService localization)
        {
            // Data is the same array, not a copy, so edits to its items show in both objects.
            return new ResultsParamValue { ID = ID, LocutionKey = localization.Get(LocutionKey), Data = Data };
        }
    }
}
