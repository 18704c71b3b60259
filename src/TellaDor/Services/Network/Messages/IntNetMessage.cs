/*
 * Carries one 32-bit int, written and read as four bytes; the empty constructor lets the receiver
 * create the message before Deserialize sets value.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class IntNetMessage : BaseNetMessage
    {
        public int value;

        public IntNetMessage()
        { }

        public IntNetMessage(int value)
        {
            this.value = value;
        }

        public override void Deserialize(NetworkReader reader)
        {
            value = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(value);
        }
    }
}
