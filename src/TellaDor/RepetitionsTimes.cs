/*
 * A serializable pair of a time and a type, both kept as plain strings.
 */
using System;

namespace TellaDor
{
    [Serializable]
    public class RepetitionsTimes
    {
        public string Time;
        public string Type;
    }
}
