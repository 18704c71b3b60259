using System.Collections.Generic;
using System.Xml.Serialization;
using TrainingManager;

namespace TellaDor
{
    public interface IExerciseConfiguration
    {
        ExerciseTemplate ExerciseTemplate { get; set; }

        string Id { get; set; }

        string Title { get; set; }

        string Description { get; set; }
    }

    public interface IExerciseTemplate
    {
    }

    public class ExerciseTemplate : IExerciseTemplate
    {
        [XmlAttribute]
        public string Id;

        public string Scenery;

        public string Title;

        public string Description;

        [XmlArrayItem("Parameter")]
        public List<ExerciseTemplateParameter> Parameters = new List<ExerciseTemplateParameter>();

        /// <summary>
        /// The Training Manager exercise the template was made with, if any.
        /// </summary>
        public TmExercise TrainingManagerExercise;
    }

    /// <summary>
    /// The configuration of an exercise started from a template.
    /// </summary>
    public class ExerciseConfiguration : IExerciseConfiguration
    {
        public ExerciseConfiguration(ExerciseTemplate exerciseTemplate)
        {
            ExerciseTemplate = exerciseTemplate;
        }

        public ExerciseTemplate ExerciseTemplate { get; set; }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }
    }
}
