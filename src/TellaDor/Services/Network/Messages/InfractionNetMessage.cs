/*
 * Carries an infraction's id, category id and locution string in an InfractionNetData that the
 * constructor always creates, so AddData and Deserialize can write straight into it.
 */
using System;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class InfractionNetMessage : BaseNetMessage
    {
        public InfractionNetData Data { get; set; }


        public InfractionNetMessage()
        {
            Data = new InfractionNetData();
        }

        ~InfractionNetMessage()
        {
            Data = null;
        }


        public void AddData(int infId, int catId, string loc)
        {
            Data.infractionId = infId;
            Data.categoryId = catId;
            Data.locution = loc;
        }

        public override void Serialize(NetworkWriter writer)
        {
            // Both ids are narrowed to Int16, so values outside -32768 to 32767 wrap; 40000, for
            // example, arrives as -25536.
            writer.Write((Int16)Data.infractionId);
            writer.Write((Int16)Data.categoryId);
            writer.Write(Data.locution);
        }

        public override void Deserialize(NetworkReader reader)
        {
            Data.infractionId = reader.ReadInt16();
            Data.categoryId = reader.ReadInt16();
            Data.locution = reader.ReadString();
        }
    }
}
