using System;

namespace TellaDor.EventLog
{
    /// <summary>
    /// One logged event of the exercise: its name and the exercise time it happened at.
    /// </summary>
    [Serializable]
    public class EventHistory
    {
        public string Name;
        public float Time;
    }
}
