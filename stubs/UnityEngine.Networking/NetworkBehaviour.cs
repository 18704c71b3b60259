// Stand-in for UnityEngine.Networking (UNet): the networked behaviour base and the command/RPC attributes; in the loopback session a command and an RPC run where they are called.
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Whether this peer owns the object's state: the identity's, or this peer when the object has no identity.
        /// </summary>
        public bool hasAuthority
        {
            get
            {
                NetworkIdentity identity = GetComponent<NetworkIdentity>();
                return identity == null || identity.hasAuthority;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public int channel;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute
    {
        public int channel;
    }

    /// <summary>
    /// Sends its object's transform to the other peers.
    /// </summary>
    public class NetworkTransform : NetworkBehaviour
    {
    }
}
