using System.Xml.Serialization;
using TrainingManager;

namespace TellaDor
{
    public class ExerciseTemplate : IExerciseTemplate
    {
        [XmlAttribute]
        public string Id;

        public string Scenery;

        public string Title;

        public string Description;

        /// <summary>
        /// The Training Manager exercise the template was made with, if any.
        /// </summary>
        public TmExercise TrainingManagerExercise;
    }
}
