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
}
