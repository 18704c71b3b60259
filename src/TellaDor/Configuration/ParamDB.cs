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
    public class ParamDB
    {
        [XmlElement("ExerciseParam")]
        public List<ExerciseParam> Parameters = new List<ExerciseParam>();

        public ExerciseParam GetParamByID(string id) => Parameters.First(p => p.key == id);
    }
}
