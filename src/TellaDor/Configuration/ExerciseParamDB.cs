using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The simulator's exercise parameters and the values each one may take.
    /// </summary>
    [Serializable]
    public class ExerciseParamDB
    {
        [XmlElement("ExerciseParam")]
        public List<ExerciseParam> Parameters = new List<ExerciseParam>();

        public ExerciseParam GetParamByID(string id) => Parameters.First(p => p.key == id);
    }

    [Serializable]
    public class ExerciseParam
    {
        [XmlAttribute]
        public string key;

        [XmlElement("Value")]
        public List<ExerciseParamValue> Values = new List<ExerciseParamValue>();
    }

    [Serializable]
    public class ExerciseParamValue
    {
        [XmlAttribute]
        public string Value;

        [XmlAttribute]
        public string HasTraffic = "0";

        [XmlAttribute]
        public string HasTrainRail = "0";

        [XmlAttribute]
        public string HasCrossingEntities = "0";

        /// <summary>The scenario the value belongs to, for values that differ per scenario.</summary>
        [XmlAttribute]
        public string Reference;

        /// <summary>The name of the value's icon in the sprite atlases.</summary>
        [XmlAttribute]
        public string Icon;
    }
}
