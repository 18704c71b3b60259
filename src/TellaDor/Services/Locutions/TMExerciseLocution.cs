/*
 * XML-serializable key and text pair, read from attributes.
 */
using System.Xml.Serialization;

namespace TellaDor.Services.Locutions
{
    public class TMExerciseLocution
    {
        [XmlAttribute]
        public string key;

        [XmlAttribute("text")]
        public string Text;
    }
}
