// Stand-in for UnityEngine.Networking (UNet): the networked behaviour base, the command/RPC attributes (a command and an RPC run where they are called) and the network transform of a child.
using System;

namespace UnityEngine.Networking
{
    public partial class NetworkBehaviour : MonoBehaviour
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

        public bool localPlayerAuthority => GetComponent<NetworkIdentity>()?.localPlayerAuthority ?? false;

        public bool isServer => NetworkServer.active;

        public bool isClient => NetworkClient.active;

        public NetworkInstanceId netId => GetComponent<NetworkIdentity>()?.netId ?? NetworkInstanceId.Invalid;

        /// <summary>
        /// The state parts changed since the server last sent the object; the server sends it while any is set.
        /// </summary>
        public uint syncVarDirtyBits { get; private set; }

        public void SetDirtyBit(uint dirtyBit) => syncVarDirtyBits |= dirtyBit;

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartAuthority()
        {
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        public virtual int GetNetworkChannel() => Channels.DefaultReliable;

        public virtual float GetNetworkSendInterval() => 0.1f;
    }

    public static class Channels
    {
        public const int DefaultReliable = 0;
        public const int DefaultUnreliable = 1;
    }

    public class MsgType
    {
        public const short LocalPlayerTransform = 6;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientAttribute : Attribute
    {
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

    /// <summary>
    /// Sends a child's transform through its parent's network object: the server marks it changed
    /// when the child moved, and the clients place the child where it was sent.
    /// </summary>
    public class NetworkTransformChild : NetworkBehaviour
    {
        public Transform target;
        public bool syncRotation;
        private Vector3 _sentPosition;
        private Quaternion _sentRotation;

        private void FixedUpdate()
        {
            if (isServer && (target.localPosition != _sentPosition || target.localRotation != _sentRotation))
            {
                SetDirtyBit(1);
            }
        }

        public override bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            _sentPosition = target.localPosition;
            _sentRotation = target.localRotation;
            writer.Write(_sentPosition);
            if (syncRotation)
            {
                writer.Write(_sentRotation);
            }
            return true;
        }

        public override void OnDeserialize(NetworkReader reader, bool initialState)
        {
            target.localPosition = reader.ReadVector3();
            if (syncRotation)
            {
                target.localRotation = reader.ReadQuaternion();
            }
        }
    }
}
