using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TellaDor.Services.Locutions
{
    /// <summary>
    /// The texts a Training Manager exercise brings with it, in a ".loc" file next to it.
    /// </summary>
    public class TMExerciseLocutions
    {
        [XmlElement("Locution")]
        public List<TMExerciseLocution> Locutions = new List<TMExerciseLocution>();

        public Dictionary<string, string> GetLocutionsDictionary()
        {
            return Locutions.ToDictionary(l => l.key, l => l.Text);
        }
    }
}
