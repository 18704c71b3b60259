using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor
{
    /// <summary>
    /// A parameter of an exercise template: its value in an exercise, or the values a product
    /// allows for it.
    /// </summary>
    public class ExerciseTemplateParameter
    {
        [XmlAttribute]
        public string key;

        [XmlAttribute]
        public string value;

        public List<string> values = new List<string>();
    }
}
