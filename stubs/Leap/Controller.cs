// Stand-in for Leap Motion: the controller connection and its policies.
using System;

namespace Leap
{
    public class Controller : IDisposable
    {
        public enum PolicyFlag
        {
            POLICY_OPTIMIZE_HMD = 4
        }

        public void ClearPolicy(PolicyFlag policy)
        {
        }

        public void StopConnection()
        {
        }

        public void Dispose() => StopConnection();
    }
}
