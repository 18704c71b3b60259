using System.Collections.Generic;
using System.Linq;

namespace MojoSharp.Context
{
    /// <summary>
    /// The exercise's objectives by alias; scripts raise or lower their count.
    /// </summary>
    public class Objectives
    {
        private readonly Dictionary<string, Objective> objectives = new Dictionary<string, Objective>();

        public void Declare(string alias, int repetitions)
        {
            objectives[alias] = new Objective(alias, repetitions);
        }

        public Objective GetValue(string alias)
        {
            return objectives[alias];
        }

        public void Increase(string alias, string time)
        {
            GetValue(alias).Change(1, time);
        }

        public void Decrease(string alias, string time)
        {
            GetValue(alias).Change(-1, time);
        }
    }

    public class Objective
    {
        public enum ChangeType
        {
            Increase,
            Decrease
        }

        public class GoalTime
        {
            public string Time;
            public ChangeType Type;
        }

        public string Name { get; private set; }
        public int GoalValue { get; private set; }
        public int CurrentValue { get; private set; }
        public List<GoalTime> GoalTimes { get; } = new List<GoalTime>();

        public Objective(string name, int goalValue)
        {
            Name = name;
            GoalValue = goalValue;
        }

        /// <summary>
        /// Each change is kept with its time.
        /// </summary>
        public void Change(int amount, string time)
        {
            CurrentValue += amount;
            GoalTimes.Add(new GoalTime { Time = time, Type = amount > 0 ? ChangeType.Increase : ChangeType.Decrease });
        }

        public bool Accomplished()
        {
            return CurrentValue >= GoalValue;
        }
    }
}
