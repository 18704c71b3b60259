using System.Threading;

namespace MojoSharp.Utils
{
    /// <summary>
    /// Blocking waits for script threads.
    /// </summary>
    public static class ThreadUtils
    {
        public static void Sleep(float seconds)
        {
            Thread.Sleep((int)(seconds * 1000));
        }

        public static void WaitUntilTrue(ref bool flag, float interval)
        {
            while (!Volatile.Read(ref flag))
            {
                Sleep(interval);
            }
        }
    }
}
