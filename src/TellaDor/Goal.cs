/*
 * Serializable goal record whose name and its required, achieved and repetition values are
 * strings, with a RepetitionsTimes list that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace TellaDor
{
    [Serializable]
    public class Goal
    {
        public string Name;
        public string Required;
        public string Achieved;
        public string GoalRepetitions;
        public List<RepetitionsTimes> GoalTimes = new List<RepetitionsTimes>();
    }
}
