using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Single-seat network: this simulator is its own server and only client. A message is written to
/// bytes and read back by the handlers registered on the other side.
/// </summary>
public class LoopbackNetworkMessageService : INetworkMessageService
{
    private readonly NetworkConnection _localConnection = new NetworkConnection();
    private readonly Dictionary<NetMessageType, Func<NetworkReader, BaseNetMessage>> _readers =
        new Dictionary<NetMessageType, Func<NetworkReader, BaseNetMessage>>();
    private readonly List<NetworkMessageID> _clientHandlers = new List<NetworkMessageID>();
    private readonly Dictionary<NetMessageType, Action<NetworkMessage>> _serverHandlers =
        new Dictionary<NetMessageType, Action<NetworkMessage>>();

    public LoopbackNetworkMessageService()
    {
        NetworkServer.connections.Add(_localConnection);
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

    public void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new()
    {
        RegisterServerMessageHandler(type, message =>
        {
            T read = message.ReadMessage<T>();
            foreach (NetworkConnection connection in NetworkServer.connections.ToArray())
            {
                if (connection != message.conn)
                {
                    ServerSendMessageToClient(connection, type, read);
                }
            }
        });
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
