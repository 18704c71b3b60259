// Stand-in for Leap Motion: the controller connection and its policies.
using System;
using System.Collections.Generic;

namespace Leap
{
    public class Controller : IDisposable
    {
        public enum PolicyFlag
        {
            POLICY_OPTIMIZE_HMD = 4
        }

        private readonly HashSet<PolicyFlag> _policies = new HashSet<PolicyFlag>();

        public bool IsConnected { get; private set; } = true;

        public void ClearPolicy(PolicyFlag policy) => _policies.Remove(policy);

        public void StopConnection() => IsConnected = false;

        public void Dispose() => StopConnection();
    }
}
