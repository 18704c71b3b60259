/*
 * Carries telemetry samples as index/value pairs in a dictionary, sent as a 16-bit count and then
 * each key as a short and each value as a float.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class TelemetryNetMessage : BaseNetMessage
    {
        private Dictionary<int, float> data;

        public TelemetryNetMessage()
        {
            data = new Dictionary<int, float>();
        }

        public void AddData(int index, float value)
        {
            // Adding the same index again overwrites the earlier value.
            data[index] = value;
        }

        public Dictionary<int, float> GetData()
        {
            // Returns the live dictionary, so callers see and can change the message's own data.
            return data;
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write((short)data.Count);

            for (int i = 0; i < data.Count; i++)
            {
                writer.Write((short)data.ElementAt(i).Key);
                writer.Write(data.ElementAt(i).Value);
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            short length = reader.ReadInt16();

            for (int i = 0; i < length; i++)
            {
                short key = reader.ReadInt16();
                float value = reader.ReadSingle();

                // Merges into what data already holds; keys travel as shorts, so indexes outside
                // the short range do not come back as sent.
                data[key] = value;
            }
        }
    }
}
