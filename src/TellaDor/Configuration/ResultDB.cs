using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The result parameters of the configuration: each one a keyed list of result rows.
    /// </summary>
    [Serializable]
    public class ResultDB
    {
        [XmlElement("ResultsParam")]
        public List<ResultsParam> Parameters = new List<ResultsParam>();

        public ResultsParam GetParamByID(string key)
        {
            return Parameters.Find(p => p.key == key);
        }

        public static ResultDB LoadConfigFile(string path)
        {
            using (var reader = System.Xml.XmlReader.Create(path, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
            {
                return (ResultDB)new XmlSerializer(typeof(ResultDB), new XmlRootAttribute("ResultsParameters")).Deserialize(reader);
            }
        }
    }

    [Serializable]
    public class ResultsParam
    {
        [XmlAttribute]
        public string key;

        [XmlElement("Value")]
        public ResultsParamValue[] Values = new ResultsParamValue[0];

        public void ClearValues()
        {
            Values = new ResultsParamValue[0];
        }

        /// <summary>
        /// Adds a row with its id, its locution and the rest of its fields in order.
        /// </summary>
        public void AddValue(string id, string locutionKey, params string[] data)
        {
            var values = new List<ResultsParamValue>(Values);
            values.Add(new ResultsParamValue { ID = id, LocutionKey = locutionKey, Data = data });
            Values = values.ToArray();
        }
    }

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
            return new ResultsParamValue { ID = ID, LocutionKey = localization.Get(LocutionKey), Data = Data };
        }
    }
}
