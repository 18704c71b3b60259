/*
 * A value read from two XML attributes, Value and ShowValueAs, both kept as strings.
 */
using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [Serializable]
    public class ConfigurationParamValue
    {
        [XmlAttribute]
        public string Value;

        [XmlAttribute]
        public string ShowValueAs;
    }
}
