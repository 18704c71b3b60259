using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

/// <summary>
/// Single-seat network: this simulator is its own server and only client. A message is written to
/// bytes and read back by the handlers registered on the other side. The server answers a
/// configuration request with the exercise of the context.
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

    public LoopbackNetworkMessageService()
    {
        RegisterServerMessageHandler(NetMessageType.CONFIGURATION, message => ServerSendMessageToClient(message.conn,
            NetMessageType.EXERCISE_PARAMETERS, new ExerciseParametersNetMessage(
                _context.CurrentExerciseConfiguration ?? new ExerciseConfiguration(new ExerciseTemplate()),
                _context.OriginalExerciseParameteres)));
        RegisterClientMessageHandler<ExerciseParametersNetMessage>(NetMessageType.EXERCISE_PARAMETERS, message =>
        {
            _exercise = (ExerciseParametersNetMessage)message;
            _onExerciseReceived?.Invoke(_exercise.ExerciseConfiguration, _exercise.ExerciseParameters);
        });
    }

    public void RequestExerciseConfiguration(Action<IExerciseConfiguration, Dictionary<string, string>> onReceived)
    {
        _onExerciseReceived = onReceived;
        if (_exercise != null)
        {
            onReceived(_exercise.ExerciseConfiguration, _exercise.ExerciseParameters);
        }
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
    /// The other clients of this single seat are the client handlers registered here.
    /// </summary>
    public void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new()
    {
        RegisterServerMessageHandler(type, message => ServerSendMessageToClient(message.conn, type, message.ReadMessage<T>()));
    }

    public void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message = null)
    {
        if (_serverHandlers.TryGetValue(type, out Action<NetworkMessage> handler))
        {
            handler(new NetworkMessage { conn = _localConnection, reader = new NetworkReader(Write(message)) });
        }
    }

    public void ServerSendMessageToClient(NetworkConnection connection, NetMessageType type, BaseNetMessage message)
    {
        byte[] bytes = Write(message);
        foreach (NetworkMessageID id in _clientHandlers.ToArray())
        {
            if (id.type == type)
            {
                id.handler(_readers[type](new NetworkReader(bytes)));
            }
        }
    }

    /// <summary>
    /// The others of this single seat are its client handlers.
    /// </summary>
    public void ServerSendMessageToOthers(NetMessageType type, BaseNetMessage message)
    {
        ServerSendMessageToClient(_localConnection, type, message);
    }

    public void ClientSendErrorMessage(NetError error)
    {
        Debug.LogWarning("Network error " + error);
    }

    private static byte[] Write(BaseNetMessage message)
    {
        NetworkWriter writer = new NetworkWriter();
        message?.Serialize(writer);
        return writer.ToArray();
    }
}
