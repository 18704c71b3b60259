using System;
using System.Collections.Concurrent;

namespace MojoSharp.Machine
{
    /// <summary>
    /// Actions queued by script threads, run by the main thread once a frame.
    /// </summary>
    public class MainThreadHelper
    {
        private readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

        public void Execute(Action action)
        {
            actions.Enqueue(action);
        }

        public void RunPending()
        {
            Action action;
            int count = actions.Count;
            while (count-- > 0 && actions.TryDequeue(out action))
            {
                action();
            }
        }
    }
}
