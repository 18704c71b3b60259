using System.Threading;
using UnityEngine;

namespace MojoSharp.Utils
{
    /// <summary>
    /// Keeps script threads in step with the frames: a script that waits is blocked until a later
    /// frame finds its condition met, and each frame the main thread lets every script run until
    /// it waits again or ends.
    /// </summary>
    public static class ThreadUtils
    {
        private const int LongestRunMilliseconds = 1000;

        private static readonly object Gate = new object();
        private static int running;
        private static int blocked;
        private static int frame;

        public static void Sleep(float seconds)
        {
            float end = Time.time + seconds;
            lock (Gate)
            {
                while (Time.time < end)
                {
                    WaitForNextFrame();
                }
            }
        }

        public static void WaitUntilTrue(ref bool flag, float interval)
        {
            lock (Gate)
            {
                while (!Volatile.Read(ref flag))
                {
                    WaitForNextFrame();
                }
            }
        }

        private static void WaitForNextFrame()
        {
            running--;
            blocked++;
            Monitor.PulseAll(Gate);
            int current = frame;
            while (frame == current)
            {
                Monitor.Wait(Gate);
            }
        }

        /// <summary>
        /// Counts a script started in this frame and gives the frame, whose turn it waits to pass.
        /// </summary>
        public static int ScriptStarted()
        {
            lock (Gate)
            {
                running++;
                return frame;
            }
        }

        /// <summary>
        /// A started script waits for the first script turn after the frame it was started in,
        /// however late its thread starts, so scripts only run while the main thread waits for them.
        /// </summary>
        public static void WaitForTurn(int startFrame)
        {
            lock (Gate)
            {
                if (frame == startFrame)
                {
                    WaitForNextFrame();
                }
            }
        }

        public static void ScriptEnded()
        {
            lock (Gate)
            {
                running--;
                Monitor.PulseAll(Gate);
            }
        }

        /// <summary>
        /// Wakes the waiting scripts and returns when every script waits or has ended, or when one
        /// has run for too long.
        /// </summary>
        public static void RunScriptsForFrame()
        {
            lock (Gate)
            {
                frame++;
                running += blocked;
                blocked = 0;
                Monitor.PulseAll(Gate);
                while (running > 0 && Monitor.Wait(Gate, LongestRunMilliseconds))
                {
                }
            }
        }
    }
}
