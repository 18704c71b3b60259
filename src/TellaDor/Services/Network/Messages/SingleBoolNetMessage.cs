using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class SingleBoolNetMessage : BaseNetMessage
    {
        public bool value;
        public SingleBoolNetMessage()
        { }

        public SingleBoolNetMessage(bool distance)
        {
            value = distance;
        }
        public override void Deserialize(NetworkReader reader)
        {
            value = reader.ReadBoolean();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(value);
        }
    }
}
