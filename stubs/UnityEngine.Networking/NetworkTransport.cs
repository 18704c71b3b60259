// Stand-in for UnityEngine.Networking's transport between processes: a server listening on an address and port, clients connecting to it, and messages (type and bytes) carried over TCP and handled on the frame loop, after which the server sends its objects' changed state.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    /// <summary>
    /// A connection to another process: what is sent goes out on its socket.
    /// </summary>
    public class RemoteNetworkConnection : NetworkConnection
    {
        private readonly TcpClient _socket;
        private readonly BinaryWriter _writer;

        internal RemoteNetworkConnection(TcpClient socket)
        {
            _socket = socket;
            _writer = new BinaryWriter(socket.GetStream());
        }

        public string address => ((IPEndPoint)_socket.Client.RemoteEndPoint).Address.ToString();

        public bool Send(short msgType, MessageBase msg)
        {
            var writer = new NetworkWriter();
            msg?.Serialize(writer);
            byte[] bytes = writer.ToArray();
            try
            {
                lock (_writer)
                {
                    // Each message goes out on a TCP stream as its type, its length and its bytes,
                    // whereas the transport of Unity's UNET sends over UDP.
                    _writer.Write(msgType);
                    _writer.Write(bytes.Length);
                    _writer.Write(bytes);
                    _writer.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                isConnected = false;
                return false;
            }
        }

        public void Disconnect()
        {
            isConnected = false;
            _socket.Close();
        }

        /// <summary>
        /// Reads the messages that arrive, until the other side closes, into the queue the frame
        /// loop handles.
        /// </summary>
        internal void StartReading(Dictionary<short, NetworkMessageDelegate> handlers)
        {
            var thread = new Thread(() =>
            {
                var reader = new BinaryReader(_socket.GetStream());
                try
                {
                    while (true)
                    {
                        short type = reader.ReadInt16();
                        byte[] bytes = reader.ReadBytes(reader.ReadInt32());
                        NetworkTransport.Received.Enqueue(() => Handle(handlers, type, bytes));
                    }
                }
                catch (Exception)
                {
                    NetworkTransport.Received.Enqueue(() => isConnected = false);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        private void Handle(Dictionary<short, NetworkMessageDelegate> handlers, short type, byte[] bytes)
        {
            NetworkMessageDelegate handler;
            if (SystemMsgType.Handlers.TryGetValue(type, out handler) || handlers.TryGetValue(type, out handler))
            {
                handler(new NetworkMessage { conn = this, reader = new NetworkReader(bytes) });
            }
        }
    }

    /// <summary>
    /// What arrived from other processes, handled at the start of each frame.
    /// </summary>
    internal static class NetworkTransport
    {
        internal static readonly ConcurrentQueue<Action> Received = new ConcurrentQueue<Action>();
        private static bool s_Hooked;

        internal static void Hook()
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                EngineLoop.FrameStarted += () =>
                {
                    while (Received.TryDequeue(out Action received))
                    {
                        received();
                    }
                    NetworkServer.SendDirtyStates();
                };
                EngineLoop.Resetting += () =>
                {
                    NetworkServer.Shutdown();
                    NetworkClient.ShutdownAll();
                    s_Hooked = false;
                };
            }
        }
    }

    public static partial class NetworkServer
    {
        private static readonly Dictionary<short, NetworkMessageDelegate> s_Handlers = new Dictionary<short, NetworkMessageDelegate>();
        private static TcpListener s_Listener;

        /// <summary>
        /// The connections of other processes.
        /// </summary>
        public static readonly List<RemoteNetworkConnection> remoteConnections = new List<RemoteNetworkConnection>();

        public static bool Listen(string ipAddress, int serverPort)
        {
            try
            {
                s_Listener = new TcpListener(IPAddress.Parse(ipAddress), serverPort);
                s_Listener.Start();
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkServer: cannot listen on " + ipAddress + ":" + serverPort + ": " + e.Message);
                s_Listener = null;
                return false;
            }
            NetworkTransport.Hook();
            var listener = s_Listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var connection = new RemoteNetworkConnection(listener.AcceptTcpClient());
                        NetworkTransport.Received.Enqueue(() =>
                        {
                            remoteConnections.Add(connection);
                            connection.StartReading(s_Handlers);
                            Debug.Log("NetworkServer: " + connection.address + " connected");
                        });
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            s_Handlers[msgType] = handler;
        }

        /// <summary>
        /// Sends to the connections of other processes.
        /// </summary>
        public static void SendToAll(short msgType, MessageBase msg)
        {
            remoteConnections.RemoveAll(c => !c.isConnected);
            // Each send's result is dropped and nothing is returned, unlike Unity's SendToAll,
            // which returns a bool.
            remoteConnections.ForEach(c => c.Send(msgType, msg));
        }

        public static void Shutdown()
        {
            s_Listener?.Stop();
            s_Listener = null;
            remoteConnections.ForEach(c => c.Disconnect());
            remoteConnections.Clear();
            s_ReadyConnections.Clear();
            s_Handlers.Clear();
        }
    }

    /// <summary>
    /// A client of a server in another process.
    /// </summary>
    public class NetworkClient
    {
        public static bool active;

        public static readonly List<NetworkClient> allClients = new List<NetworkClient>();

        private readonly Dictionary<short, NetworkMessageDelegate> _handlers = new Dictionary<short, NetworkMessageDelegate>();
        private RemoteNetworkConnection _connection;

        public bool isConnected => _connection != null && _connection.isConnected;

        public NetworkConnection connection => _connection;

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            _handlers[msgType] = handler;
        }

        /// <summary>
        /// Connects at once; false when no server answers there.
        /// </summary>
        public bool Connect(string serverIp, int serverPort)
        {
            var socket = new TcpClient();
            try
            {
                // This connects synchronously and gives false on failure, whereas Unity's
                // NetworkClient.Connect returns void at once and connects in the background.
                socket.Connect(IPAddress.Parse(serverIp), serverPort);
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkClient: cannot connect to " + serverIp + ":" + serverPort + ": " + e.Message);
                return false;
            }
            NetworkTransport.Hook();
            _connection = new RemoteNetworkConnection(socket);
            _connection.StartReading(_handlers);
            allClients.Add(this);
            return true;
        }

        public bool Send(short msgType, MessageBase msg) => isConnected && _connection.Send(msgType, msg);

        public void Disconnect()
        {
            _connection?.Disconnect();
            allClients.Remove(this);
        }

        public static void ShutdownAll()
        {
            allClients.ToList().ForEach(c => c.Disconnect());
            ClientScene.ClearSpawners();
        }
    }
}
