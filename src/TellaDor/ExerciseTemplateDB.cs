using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor
{
    /// <summary>
    /// The exercise templates of a template file (a Training Manager ".tm" file): an XML list of
    /// templates by id.
    /// </summary>
    [XmlRoot("ExerciseTemplates")]
    public class ExerciseTemplateDB
    {
        [XmlElement("ExerciseTemplate")]
        public List<ExerciseTemplate> Templates = new List<ExerciseTemplate>();

        /// <summary>
        /// Reads the file at the path, or at the path under the streaming assets when it is not
        /// absolute.
        /// </summary>
        public static ExerciseTemplateDB LoadExerciseTemplateFile(string path, bool absolutePath)
        {
            string file = absolutePath ? path : Path.Combine(Application.streamingAssetsPath, path);
            using (var reader = XmlReader.Create(file, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                return (ExerciseTemplateDB)new XmlSerializer(typeof(ExerciseTemplateDB)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The template of that id, or null when the file has none.
        /// </summary>
        public ExerciseTemplate GetTemplate(string id)
        {
            return Templates.FirstOrDefault(t => t.Id == id);
        }

        /// <summary>
        /// The file's first template.
        /// </summary>
        public ExerciseTemplate GetTemplate()
        {
            return Templates.FirstOrDefault();
        }
    }
}
