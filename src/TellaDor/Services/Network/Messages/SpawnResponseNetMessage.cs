/*
 * Answers a spawn request: requestId repeats the id from the request and instanceId names the
 * spawned object, written as an int and then a network id.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class SpawnResponseNetMessage : BaseNetMessage
    {
        public int requestId;
        public NetworkInstanceId instanceId;

        public SpawnResponseNetMessage()
        { }

        /// <summary>
        /// The callbackId parameter becomes requestId, so the requester can pair this response with
        /// its pending request.
        /// </summary>
        public SpawnResponseNetMessage(int callbackId, NetworkInstanceId instanceId)
        {
            requestId = callbackId;
            this.instanceId = instanceId;
        }

        public override void Deserialize(NetworkReader reader)
        {
            requestId = reader.ReadInt32();
            instanceId = reader.ReadNetworkId();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(requestId);
            writer.Write(instanceId);
        }
    }
}
