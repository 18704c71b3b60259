using System.Collections.Generic;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The goals of the exercise open in the editor.
    /// </summary>
    public class TMGoalsManager
    {
        private readonly List<TMGoal> _goals;

        public TMGoalsManager(List<TMGoal> goals)
        {
            _goals = goals;
        }

        /// <summary>
        /// Sets how many times the goal of that alias must be reached, adding it when the exercise
        /// has none of that alias.
        /// </summary>
        public void AddOrModify(string alias, int repetitions)
        {
            var goal = _goals.Find(g => g.Alias == alias);
            if (goal == null)
            {
                _goals.Add(new TMGoal { Alias = alias, Repetitions = repetitions });
            }
            else
            {
                goal.Repetitions = repetitions;
            }
        }
    }
}
