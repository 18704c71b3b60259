using System;
using System.Collections.Generic;

namespace MojoSharp.Context
{
    public enum GoalTimeType
    {
        Increase,
        Decrease
    }

    /// <summary>
    /// The exercise time at which an objective's score changed, and how.
    /// </summary>
    [Serializable]
    public class GoalTime
    {
        public string Time;
        public GoalTimeType Type;
    }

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
