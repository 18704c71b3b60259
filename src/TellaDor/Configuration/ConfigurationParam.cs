using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// A parameter the user sets from a menu: its title, the values it may take and how each is
    /// shown, or the action its button runs (for example "0": quit and start the program at Path).
    /// </summary>
    [Serializable]
    public class ConfigurationParam
    {
        [XmlAttribute]
        public string key;

        [XmlAttribute]
        public string Title;

        [XmlAttribute]
        public string ButtonAction;

        [XmlAttribute]
        public string Path;

        [XmlAttribute]
        public string Argument;

        [XmlElement("Value")]
        public ConfigurationParamValue[] Values = new ConfigurationParamValue[0];
    }
}
