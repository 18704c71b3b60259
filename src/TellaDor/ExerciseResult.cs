using System;
using System.Collections.Generic;
using TellaDor.EventLog;
using TellaDor.Services.Infraction;
using UnityEngine;

namespace TellaDor
{
    /// <summary>
    /// The result of an exercise: what was logged, the statistics, the goals and the licence points.
    /// </summary>
    public class ExerciseResult : ScriptableObject
    {
        public List<InfractionEventData> Infractions;
        public List<EventHistory> Events;
        public Dictionary<string, string> Statistics;
        public List<Goal> Goals;
        public int RepetitionsOfGoals;
        public int RequiredGoals;
        public int StartingPoints;
        public int EndPoints;
    }

    [Serializable]
    public class Goal
    {
        public string Name;
        public string Required;
        public string Achieved;
        public string GoalRepetitions;
        public List<RepetitionsTimes> GoalTimes = new List<RepetitionsTimes>();
    }

    [Serializable]
    public class RepetitionsTimes
    {
        public string Time;
        public string Type;
    }
}
