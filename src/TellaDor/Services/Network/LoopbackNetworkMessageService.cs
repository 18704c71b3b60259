using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

/// <summary>
/// Single-seat network: this simulator is its own server and only client. A message is written to
/// bytes and read back by the handlers registered on the other side. The server answers a
/// configuration request with the exercise of the context and its parameters in force. A
/// simulator can also listen for the stations of other processes, and an instructor's station
/// join the simulator of another process: then messages go over the network too.
/// </summary>
public class LoopbackNetworkMessageService : INetworkMessageService
{
    [Inject] private IContextService _context;
    private readonly NetworkConnection _localConnection = NetworkServer.connections[0];
    private ExerciseParametersNetMessage _exercise;
    private Action<IExerciseConfiguration, Dictionary<string, string>> _onExerciseReceived;
    private readonly Dictionary<NetMessageType, Func<NetworkReader, BaseNetMessage>> _readers =
        new Dictionary<NetMessageType, Func<NetworkReader, BaseNetMessage>>();
    private readonly List<NetworkMessageID> _clientHandlers = new List<NetworkMessageID>();
    private readonly Dictionary<NetMessageType, Action<NetworkMessage>> _serverHandlers =
        new Dictionary<NetMessageType, Action<NetworkMessage>>();
    private NetworkClient _remoteServer;

    public LoopbackNetworkMessageService()
    {
        RegisterServerMessageHandler(NetMessageType.CONFIGURATION, message => ServerSendMessageToClient(message.conn,
            NetMessageType.EXERCISE_PARAMETERS, new ExerciseParametersNetMessage(
                _context.CurrentExerciseConfiguration ?? new ExerciseConfiguration(new ExerciseTemplate()),
                message.conn == _localConnection ? _context.OriginalExerciseParameteres : _context.ModifiedExerciseParameteres)));
        RegisterClientMessageHandler<ExerciseParametersNetMessage>(NetMessageType.EXERCISE_PARAMETERS, message =>
        {
            _exercise = (ExerciseParametersNetMessage)message;
            var onReceived = _onExerciseReceived;
            _onExerciseReceived = null;
            onReceived?.Invoke(_exercise.ExerciseConfiguration, _exercise.ExerciseParameters);
        });
    }

    /// <summary>
    /// Takes the messages of the stations that connect from other processes.
    /// </summary>
    public bool Listen(string address, int port)
    {
        foreach (NetMessageType type in Enum.GetValues(typeof(NetMessageType)))
        {
            NetworkServer.RegisterHandler((short)type, message =>
            {
                if (_serverHandlers.TryGetValue(type, out Action<NetworkMessage> handler))
                {
                    handler(message);
                }
            });
        }
        return NetworkServer.Listen(address, port);
    }

    /// <summary>
    /// Joins the simulator of another process: from then on this side's messages go to it and its
    /// messages come to this side's handlers.
    /// </summary>
    public bool Join(string address, int port)
    {
        var client = new NetworkClient();
        foreach (NetMessageType type in Enum.GetValues(typeof(NetMessageType)))
        {
            client.RegisterHandler((short)type, message => ClientReceive(type, message.reader));
        }
        if (!client.Connect(address, port))
        {
            return false;
        }
        _remoteServer = client;
        return true;
    }

    public bool JoinedRemoteServer => _remoteServer != null && _remoteServer.isConnected;

    /// <summary>
    /// Answers with the exercise last received, or else with the next one to come, once.
    /// </summary>
    public void RequestExerciseConfiguration(Action<IExerciseConfiguration, Dictionary<string, string>> onReceived)
    {
        if (_exercise != null)
        {
            onReceived(_exercise.ExerciseConfiguration, _exercise.ExerciseParameters);
            return;
        }
        _onExerciseReceived = onReceived;
    }

    public NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, Action<BaseNetMessage> handler)
        where T : BaseNetMessage, new()
    {
        _readers[type] = reader => new NetworkMessage { reader = reader }.ReadMessage<T>();
        NetworkMessageID id = new NetworkMessageID { type = type, handler = handler };
        _clientHandlers.Add(id);
        return id;
    }

    public void UnRegisterClientMessageHandler(NetworkMessageID id)
    {
        _clientHandlers.Remove(id);
    }

    public void RegisterServerMessageHandler(NetMessageType type, Action<NetworkMessage> handler)
    {
        _serverHandlers[type] = handler;
    }

    public void UnRegisterServerMessageHandler(NetMessageType type)
    {
        _serverHandlers.Remove(type);
    }

    /// <summary>
    /// The other clients of a message are this seat's client handlers and the stations of other
    /// processes but the sender.
    /// </summary>
    public void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new()
    {
        RegisterServerMessageHandler(type, message =>
        {
            T read = message.ReadMessage<T>();
            ServerSendMessageToClient(_localConnection, type, read);
            NetworkServer.remoteConnections.Where(c => c != message.conn).ToList().ForEach(c => c.Send((short)type, read));
        });
    }

    public void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message = null)
    {
        if (JoinedRemoteServer)
        {
            _remoteServer.Send((short)type, message);
            return;
        }
        if (_serverHandlers.TryGetValue(type, out Action<NetworkMessage> handler))
        {
            handler(new NetworkMessage { conn = _localConnection, reader = new NetworkReader(Write(message)) });
        }
    }

    public void ServerSendMessageToClient(NetworkConnection connection, NetMessageType type, BaseNetMessage message)
    {
        if (connection is RemoteNetworkConnection remote)
        {
            remote.Send((short)type, message);
            return;
        }
        byte[] bytes = Write(message);
        foreach (NetworkMessageID id in _clientHandlers.ToArray())
        {
            if (id.type == type)
            {
                id.handler(_readers[type](new NetworkReader(bytes)));
            }
        }
    }

    private void ClientReceive(NetMessageType type, NetworkReader reader)
    {
        if (!_readers.ContainsKey(type))
        {
            return;
        }
        BaseNetMessage message = _readers[type](reader);
        foreach (NetworkMessageID id in _clientHandlers.ToArray())
        {
            if (id.type == type)
            {
                id.handler(message);
            }
        }
    }

    public event Action<NetError> onNetError;

    /// <summary>
    /// The others of this seat are its client handlers and the stations of other processes.
    /// </summary>
    public void ServerSendMessageToOthers(NetMessageType type, BaseNetMessage message)
    {
        ServerSendMessageToClient(_localConnection, type, message);
        NetworkServer.SendToAll((short)type, message);
    }

    public void ClientSendErrorMessage(NetError error)
    {
        Debug.LogWarning("Network error " + error);
        onNetError?.Invoke(error);
    }

    private static byte[] Write(BaseNetMessage message)
    {
        NetworkWriter writer = new NetworkWriter();
        message?.Serialize(writer);
        return writer.ToArray();
    }
}
