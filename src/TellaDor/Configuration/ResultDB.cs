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
    }
}
