// Stand-in for UnityEngine.Networking (UNet): spawning between processes: a client that is ready gets the server's spawned objects (each made by the spawn handler registered for its asset, with its initial state) and then the state of their behaviours whenever it changes, at each behaviour's send interval.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public delegate GameObject SpawnDelegate(Vector3 position, NetworkHash128 assetId);

    public delegate void UnSpawnDelegate(GameObject spawned);

    /// <summary>
    /// The transport's own messages, apart from the program's.
    /// </summary>
    internal static class SystemMsgType
    {
        internal const short Ready = -1;
        internal const short ObjectSpawn = -2;
        internal const short UpdateVars = -3;

        internal static readonly Dictionary<short, NetworkMessageDelegate> Handlers = new Dictionary<short, NetworkMessageDelegate>
        {
            { Ready, NetworkServer.OnClientReady },
            { ObjectSpawn, ClientScene.OnObjectSpawn },
            { UpdateVars, ClientScene.OnUpdateVars }
        };
    }

    internal class WriterMessage : MessageBase
    {
        private readonly byte[] _bytes;

        internal WriterMessage(NetworkWriter content)
        {
            _bytes = content.ToArray();
        }

        public override void Serialize(NetworkWriter writer) => writer.WriteRaw(_bytes);
    }

    public partial class NetworkWriter
    {
        internal void WriteRaw(byte[] bytes) => _writer.Write(bytes);
    }

    public partial class NetworkReader
    {
        internal byte[] ReadRaw(int count) => _reader.ReadBytes(count);
    }

    public partial class NetworkBehaviour
    {
        [System.NonSerialized]
        internal float lastSendTime = float.MinValue;

        public void ClearAllDirtyBits() => syncVarDirtyBits = 0;
    }

    public static partial class NetworkServer
    {
        private static readonly List<RemoteNetworkConnection> s_ReadyConnections = new List<RemoteNetworkConnection>();

        /// <summary>
        /// A client of another process that is ready gets every spawned object.
        /// </summary>
        internal static void OnClientReady(NetworkMessage message)
        {
            var connection = (RemoteNetworkConnection)message.conn;
            if (!s_ReadyConnections.Contains(connection))
            {
                s_ReadyConnections.Add(connection);
            }
            foreach (GameObject go in ClientScene.objects.Values.Where(g => g).ToArray())
            {
                connection.Send(SystemMsgType.ObjectSpawn, SpawnMessage(go.GetComponent<NetworkIdentity>()));
            }
        }

        private static void SendToReady(short msgType, MessageBase message)
        {
            s_ReadyConnections.RemoveAll(c => !c.isConnected);
            s_ReadyConnections.ForEach(c => c.Send(msgType, message));
        }

        /// <summary>
        /// The object's id, asset and place, then each behaviour's initial state.
        /// </summary>
        private static WriterMessage SpawnMessage(NetworkIdentity identity)
        {
            var writer = new NetworkWriter();
            writer.Write(identity.netId);
            writer.Write(identity.assetId);
            writer.Write(identity.transform.position);
            foreach (NetworkBehaviour behaviour in identity.GetComponents<NetworkBehaviour>())
            {
                var state = new NetworkWriter();
                behaviour.OnSerialize(state, true);
                byte[] bytes = state.ToArray();
                writer.Write(bytes.Length);
                writer.WriteRaw(bytes);
            }
            return new WriterMessage(writer);
        }

        /// <summary>
        /// Sends to the ready clients of other processes the state of each spawned behaviour that
        /// changed, once its send interval has passed since it was last sent.
        /// </summary>
        internal static void SendDirtyStates()
        {
            if (!active || s_ReadyConnections.Count == 0)
            {
                return;
            }
            foreach (GameObject go in ClientScene.objects.Values.Where(g => g).ToArray())
            {
                NetworkBehaviour[] behaviours = go.GetComponents<NetworkBehaviour>();
                for (int i = 0; i < behaviours.Length; i++)
                {
                    NetworkBehaviour behaviour = behaviours[i];
                    if (behaviour.syncVarDirtyBits == 0 || Time.time - behaviour.lastSendTime < behaviour.GetNetworkSendInterval())
                    {
                        continue;
                    }
                    var writer = new NetworkWriter();
                    writer.Write(behaviour.netId);
                    writer.Write(i);
                    behaviour.OnSerialize(writer, false);
                    behaviour.ClearAllDirtyBits();
                    behaviour.lastSendTime = Time.time;
                    SendToReady(SystemMsgType.UpdateVars, new WriterMessage(writer));
                }
            }
        }
    }

    public static partial class ClientScene
    {
        private static readonly Dictionary<string, SpawnDelegate> s_SpawnHandlers = new Dictionary<string, SpawnDelegate>();

        public static void RegisterSpawnHandler(NetworkHash128 assetId, SpawnDelegate spawnHandler, UnSpawnDelegate unspawnHandler)
        {
            s_SpawnHandlers[assetId.ToString()] = spawnHandler;
        }

        internal static void ClearSpawners() => s_SpawnHandlers.Clear();

        /// <summary>
        /// An object the server spawned: the handler of its asset makes it, it takes the server's
        /// id, the server's authority and its behaviours' initial state.
        /// </summary>
        internal static void OnObjectSpawn(NetworkMessage message)
        {
            NetworkReader reader = message.reader;
            NetworkInstanceId netId = reader.ReadNetworkId();
            NetworkHash128 assetId = reader.ReadNetworkHash128();
            Vector3 position = reader.ReadVector3();
            GameObject go = s_SpawnHandlers.TryGetValue(assetId.ToString(), out SpawnDelegate spawn) ? spawn(position, assetId) : null;
            if (go == null)
            {
                Debug.LogError("Failed to spawn server object, assetId=" + assetId + " netId=" + netId.Value);
                return;
            }
            NetworkIdentity identity = go.GetComponent<NetworkIdentity>();
            identity.netId = netId;
            identity.hasAuthority = false;
            objects[netId.Value] = go;
            foreach (NetworkBehaviour behaviour in go.GetComponents<NetworkBehaviour>())
            {
                behaviour.OnDeserialize(new NetworkReader(reader.ReadRaw(reader.ReadInt32())), true);
            }
        }

        /// <summary>
        /// A behaviour's changed state, for the behaviour at its place on the spawned object.
        /// </summary>
        internal static void OnUpdateVars(NetworkMessage message)
        {
            GameObject go = FindLocalObject(message.reader.ReadNetworkId());
            int index = message.reader.ReadInt32();
            if (go)
            {
                go.GetComponents<NetworkBehaviour>()[index].OnDeserialize(message.reader, false);
            }
        }
    }
}
