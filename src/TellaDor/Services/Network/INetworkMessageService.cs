using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;
public interface INetworkMessageService
{
    NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, Action<BaseNetMessage> handler)
        where T : BaseNetMessage, new();

    void UnRegisterClientMessageHandler(NetworkMessageID id);

    void RegisterServerMessageHandler(NetMessageType type, Action<NetworkMessage> handler);

    void UnRegisterServerMessageHandler(NetMessageType type);

    /// <summary>
    /// The server relays the messages of this type to every client but the sender.
    /// </summary>
    void RegisterServerBroadcastOthers<T>(NetMessageType type) where T : BaseNetMessage, new();

    void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message = null);

    void ServerSendMessageToClient(NetworkConnection connection, NetMessageType type, BaseNetMessage message);

    void ServerSendMessageToOthers(NetMessageType type, BaseNetMessage message);

    void ClientSendErrorMessage(NetError error);

    /// <summary>
    /// Raised on the instructor's side when the simulator reports that a change did not go through.
    /// </summary>
    event Action<NetError> onNetError;

    /// <summary>
    /// Calls back with the exercise configuration and parameters the server sends in answer to
    /// the client's configuration request, at once if they already came.
    /// </summary>
    void RequestExerciseConfiguration(Action<IExerciseConfiguration, Dictionary<string, string>> onReceived);
}
