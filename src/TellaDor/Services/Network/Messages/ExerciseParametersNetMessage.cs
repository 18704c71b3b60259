/*
 * Sends the exercise configuration and its string parameters: template id, configuration id, title
 * and description, then the parameter count as text, then each key and value. Only the template id
 * is rebuilt into a new ExerciseTemplate on the receiving side, so the receiver has to resolve the
 * full template from that id.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class ExerciseParametersNetMessage : BaseNetMessage
    {
        public IExerciseConfiguration ExerciseConfiguration { get; set; }
        public Dictionary<string, string> ExerciseParameters { get; set; }

        public ExerciseParametersNetMessage()
        {
            // The property is always null at this point, so a fresh empty dictionary is always
            // created for Deserialize to fill.
            if (ExerciseParameters == null)
                ExerciseParameters = new Dictionary<string, string>();
        }

        public ExerciseParametersNetMessage(IExerciseConfiguration exerciseConfiguration, Dictionary<string, string> exerciseParameters)
        {
            ExerciseConfiguration = exerciseConfiguration;
            ExerciseParameters = exerciseParameters;
        }

        public override void Deserialize(NetworkReader reader)
        {
            var exerciseTemplate = new ExerciseTemplate {Id = reader.ReadString()};

            ExerciseConfiguration = new ExerciseConfiguration(exerciseTemplate)
            {
                Id = reader.ReadString(),
                Title = reader.ReadString(),
                Description = reader.ReadString()
            };

            // The count travels as a string, so int.Parse throws FormatException if the text is
            // not a number; "3" means three key/value pairs follow.
            var parameterSize = int.Parse(reader.ReadString());

            for (var it = 0; it < parameterSize; it++)
            {
                var key = reader.ReadString();
                var value = reader.ReadString();

                // Indexer assignment means a repeated key keeps its last value, and pairs are
                // added to whatever the dictionary already holds.
                ExerciseParameters[key] = value;
            }
        }

        public override void Serialize(NetworkWriter writer)
        {
            // ExerciseConfiguration and its ExerciseTemplate must both be set before sending, or
            // this throws NullReferenceException.
            var exerciseTemplate = ExerciseConfiguration.ExerciseTemplate;

            writer.Write(exerciseTemplate.Id);
            writer.Write(ExerciseConfiguration.Id);
            writer.Write(ExerciseConfiguration.Title);
            writer.Write(ExerciseConfiguration.Description);

            writer.Write(ExerciseParameters.Keys.Count.ToString());
            foreach (var key in ExerciseParameters.Keys)
            {
                var value = ExerciseParameters[key];

                writer.Write(key);
                writer.Write(value);
            }
        }
    }
}
