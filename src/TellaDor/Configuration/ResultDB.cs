/*
 * Holds the ResultsParameters section as a list of ResultsParam entries and looks entries up by
 * key.
 */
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

        /// <summary>
        /// Linear search; returns the first match, or null when no key matches.
        /// </summary>
        public ResultsParam GetParamByID(string key)
        {
            return Parameters.Find(p => p.key == key);
        }

        public static ResultDB LoadConfigFile(string path)
        {
            // DTDs are ignored and no resolver is set, so the file's external references are not
            // fetched; the root element must be ResultsParameters.
            using (var reader = System.Xml.XmlReader.Create(path, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
            {
                return (ResultDB)new XmlSerializer(typeof(ResultDB), new XmlRootAttribute("ResultsParameters")).Deserialize(reader);
            }
        }
    }
}
