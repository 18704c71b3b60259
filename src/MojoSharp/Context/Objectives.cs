/*
 * Holds the exercise's objectives by alias: a script declares each with a goal count, then raises
 * or lowers its current value by one, and every change is logged.
 */
using System.Collections.Generic;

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
            // Declaring an alias again replaces its objective, so its count and logged times start
            // over.
            objectives[alias] = new Objective { Name = alias, GoalValue = repetitions };
        }

        public Objective GetValue(string alias)
        {
            // An undeclared alias throws KeyNotFoundException, so Declare must come before
            // Increase or Decrease.
            return objectives[alias];
        }

        public void Increase(string alias, string time)
        {
            Change(GetValue(alias), 1, GoalTimeType.Increase, time);
        }

        public void Decrease(string alias, string time)
        {
            Change(GetValue(alias), -1, GoalTimeType.Decrease, time);
        }

        /// <summary>
        /// Each change is kept with its time.
        /// </summary>
        private static void Change(Objective objective, int amount, GoalTimeType type, string time)
        {
            // The value is not clamped and can go below zero. With a goal of 2, two increases make
            // Accomplished true.
            objective.CurrentValue += amount;
            objective.GoalTimes.Add(new GoalTime { Time = time, Type = type });
        }
    }
}
