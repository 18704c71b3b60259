using System.Collections.Generic;

namespace MojoSharp.Context
{
    /// <summary>
    /// An exercise objective: its score against the value that accomplishes it.
    /// </summary>
    public class Objective
    {
        public string Name;
        public int GoalValue;
        public int CurrentValue;
        public List<GoalTime> GoalTimes = new List<GoalTime>();

        public bool Accomplished()
        {
            return CurrentValue >= GoalValue;
        }
    }
}
