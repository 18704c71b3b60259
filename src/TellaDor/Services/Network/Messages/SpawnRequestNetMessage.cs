/*
 * Asks the other side to spawn an asset, identified by its name and NetworkHash128, with a request
 * id that the answer can be matched against.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class SpawnRequestNetMessage : BaseNetMessage
    {
        public int requestId;
        public string assetName;
        public NetworkHash128 assetId;

        public SpawnRequestNetMessage()
        { }

        public SpawnRequestNetMessage(int requestId, string assetName, NetworkHash128 assetId)
        {
            this.requestId = requestId;
            this.assetName = assetName;
            this.assetId = assetId;
        }

        public override void Deserialize(NetworkReader reader)
        {
            // The wire order is requestId, assetId, assetName, unlike the field order; Serialize
            // and Deserialize must keep it the same.
            requestId = reader.ReadInt32();
            assetId = reader.ReadNetworkHash128();
            assetName = reader.ReadString();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(requestId);
            writer.Write(assetId);
            writer.Write(assetName);
        }
    }
}
