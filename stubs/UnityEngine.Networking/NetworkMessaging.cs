// Stand-in for UnityEngine.Networking (UNet): messages, connections and the byte writer/reader they travel in.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Networking
{
    public class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer)
        {
        }

        public virtual void Deserialize(NetworkReader reader)
        {
        }
    }

    public partial class NetworkWriter
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;

        public NetworkWriter()
        {
            _writer = new BinaryWriter(_stream);
        }

        public void Write(int value) => _writer.Write(value);

        public byte[] ToArray() => _stream.ToArray();

        /// <summary>
        /// Starts a message of the type afresh; FinishMessage ends it.
        /// </summary>
        public void StartMessage(short msgType)
        {
            _stream.SetLength(0);
            _writer.Write(msgType);
        }

        public void FinishMessage() => _writer.Flush();
    }

    public partial class NetworkReader
    {
        private readonly BinaryReader _reader;

        public NetworkReader(byte[] buffer)
        {
            _reader = new BinaryReader(new MemoryStream(buffer));
        }

        public int ReadInt32() => _reader.ReadInt32();
    }

    public class NetworkConnection
    {
        public bool isConnected = true;

        public bool SendWriter(NetworkWriter writer, int channelId)
        {
            return true;
        }
    }

    public class NetworkMessage
    {
        public NetworkConnection conn;
        public NetworkReader reader;

        public T ReadMessage<T>() where T : MessageBase, new()
        {
            T message = new T();
            message.Deserialize(reader);
            return message;
        }
    }

    public static partial class NetworkServer
    {
        /// <summary>
        /// Whether this peer serves the session, and whether its own client runs in it (a host).
        /// </summary>
        public static bool active;
        public static bool localClientActive;

        /// <summary>
        /// The connections to the server; the first is the host's own local client.
        /// </summary>
        public static readonly List<NetworkConnection> connections = new List<NetworkConnection> { new NetworkConnection() };
    }
}
