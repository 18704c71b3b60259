using System;
using TellaDor.Services.Network.Messages;
/// <summary>
/// A client handler registration, used to remove it.
/// </summary>
public class NetworkMessageID
{
    public NetMessageType type;
    public Action<BaseNetMessage> handler;
}
