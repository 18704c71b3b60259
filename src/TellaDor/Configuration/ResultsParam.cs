using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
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
}
