using System;

namespace MojoSharp.Context
{
    /// <summary>
    /// The exercise time at which an objective's score changed, and how.
    /// </summary>
    [Serializable]
    public class GoalTime
    {
        public string Time;
        public GoalTimeType Type;
    }
}
