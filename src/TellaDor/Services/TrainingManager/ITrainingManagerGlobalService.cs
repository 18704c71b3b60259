using System.Collections.Generic;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Loads Training Manager exercises and keeps their goals for the run.
    /// </summary>
    public interface ITrainingManagerGlobalService : IService
    {
        /// <summary>
        /// Asks the user for a ".tm" file and launches it through the simulator FSM.
        /// </summary>
        void SelectTMFile();

        IExerciseTemplate LoadExercise(string path);

        bool GetDisplayObjectives();

        void SetDisplayObjectives(bool display);

        void Clear();

        List<TMGoal> GetObjectives();
    }
}
