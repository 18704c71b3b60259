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
    }
}
