using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    [Serializable]
    public class ExerciseParamValue
    {
        [XmlAttribute]
        public string Value;

        /// <summary>
        /// The locution the value is shown with.
        /// </summary>
        [XmlAttribute]
        public string Title;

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

        /// <summary>For a scenario, "0" for the full environment and any other value for the
        /// debug one; absent, the environment installer's own choice.</summary>
        [XmlAttribute]
        public string DebugEnvironment;
    }
}
