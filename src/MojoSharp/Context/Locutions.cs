/*
 * Remembers which string ids were marked played; every access locks the set, so one instance can
 * be shared across threads, and marking an id twice changes nothing.
 */
using System.Collections.Generic;

namespace MojoSharp.Context
{
    public class Locutions
    {
        private readonly HashSet<string> played = new HashSet<string>();

        public bool AlreadyPlayed(string id)
        {
            lock (played) return played.Contains(id);
        }

        public void SetPlayed(string id)
        {
            lock (played) played.Add(id);
        }

        public void Clear()
        {
            lock (played) played.Clear();
        }
    }
}
