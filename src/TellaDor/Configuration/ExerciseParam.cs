/*
 * An XML-bound parameter: a key attribute, plus every repeated Value child element collected
 * without a wrapper into Values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [Serializable]
    public class ExerciseParam
    {
        [XmlAttribute]
        public string key;

        [XmlElement("Value")]
        public List<ExerciseParamValue> Values = new List<ExerciseParamValue>();
    }
}
