using System.Collections.Generic;

namespace TrainingManager
{
    /// <summary>
    /// An exercise made with the Training Manager, as its template file holds it.
    /// </summary>
    public class TmExercise
    {
        public List<TMGoal> Goals;
    }
}
