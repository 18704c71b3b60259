// Stand-in for UnityEngine.Networking (UNet): network identities and their ids, spawning on the server and finding the spawned objects on the client.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public struct NetworkHash128
    {
        /// <summary>
        /// A string here, written as a string; UNet's hash is sixteen bytes.
        /// </summary>
        public string value;

        public override string ToString() => value ?? string.Empty;
    }

    public struct NetworkInstanceId
    {
        public static readonly NetworkInstanceId Invalid = new NetworkInstanceId { Value = uint.MaxValue };

        public uint Value;

        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.Value == b.Value;

        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.Value != b.Value;

        public override bool Equals(object obj) => obj is NetworkInstanceId other && other.Value == Value;

        public override int GetHashCode() => Value.GetHashCode();
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkHash128 assetId;
        public NetworkInstanceId netId;
        public bool sceneObject;
        public bool hasAuthority = true;
        public bool localPlayerAuthority;
        public bool isServer => NetworkServer.active;
        public bool isClient => NetworkClient.active;
        public NetworkConnection clientAuthorityOwner { get; private set; }

        /// <summary>
        /// The connection is always taken and true returned; UNet refuses objects with local player
        /// authority or an owner already.
        /// </summary>
        public bool AssignClientAuthority(NetworkConnection conn)
        {
            clientAuthorityOwner = conn;
            return true;
        }
    }

    public static partial class NetworkServer
    {
        private static uint _nextId;

        public static void Spawn(GameObject go)
        {
            NetworkIdentity identity = go.GetComponent<NetworkIdentity>();
            identity.netId = new NetworkInstanceId { Value = ++_nextId };
            // Ids start at 1, no server check is made, and server and client share this one table,
            // so the client finds the object straight away; UNet keeps separate tables.
            ClientScene.objects[identity.netId.Value] = go;
            SendToReady(SystemMsgType.ObjectSpawn, SpawnMessage(identity));
        }

        public static void Destroy(GameObject go)
        {
            // No destroy message is sent; UNet tells the clients.
            ClientScene.objects.Remove(go.GetComponent<NetworkIdentity>().netId.Value);
            Object.Destroy(go);
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId) => ClientScene.FindLocalObject(netId);
    }

    public static partial class ClientScene
    {
        internal static readonly Dictionary<uint, GameObject> objects = new Dictionary<uint, GameObject>();
        /// <summary>
        /// The connection this client sends on once it is ready.
        /// </summary>
        public static NetworkConnection readyConnection;

        /// <summary>
        /// A connection to a server of another process tells the server this client is ready.
        /// </summary>
        public static bool Ready(NetworkConnection conn)
        {
            readyConnection = conn;
            (conn as RemoteNetworkConnection)?.Send(SystemMsgType.Ready, null);
            return true;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId) => objects.TryGetValue(netId.Value, out var go) ? go : null;
    }

    public partial class NetworkWriter
    {
        public void Write(string value) => _writer.Write(value ?? string.Empty);

        public void Write(NetworkHash128 value) => Write(value.ToString());

        public void Write(NetworkInstanceId value) => _writer.Write(value.Value);

        public void Write(NetworkIdentity value) => Write(value != null ? value.netId : new NetworkInstanceId());
    }

    public partial class NetworkReader
    {
        public string ReadString() => _reader.ReadString();

        public NetworkHash128 ReadNetworkHash128() => new NetworkHash128 { value = ReadString() };

        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId { Value = _reader.ReadUInt32() };

        public NetworkIdentity ReadNetworkIdentity()
        {
            GameObject go = ClientScene.FindLocalObject(ReadNetworkId());
            return go != null ? go.GetComponent<NetworkIdentity>() : null;
        }
    }
}
