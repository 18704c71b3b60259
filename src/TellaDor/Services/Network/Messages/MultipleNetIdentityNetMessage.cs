/*
 * Carries a list of network instance ids, written as a 16-bit count followed by each id. The
 * constructor copies the given list, so later changes to the caller's list do not reach the
 * message.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class MultipleNetIdentityNetMessage : BaseNetMessage
    {
        public List<NetworkInstanceId> instancesId;

        public MultipleNetIdentityNetMessage()
        { }

        public MultipleNetIdentityNetMessage(List<NetworkInstanceId> otherInstances)
        {
            instancesId = new List<NetworkInstanceId>(otherInstances);
        }

        public override void Serialize(NetworkWriter writer)
        {
            // The count is narrowed to short, so the reader sees the same number only for up to
            // 32767 ids.
            writer.Write((short)instancesId.Count);
            foreach (var instance in instancesId)
            {
                writer.Write(instance);
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            instancesId = new List<NetworkInstanceId>();
            short instances = reader.ReadInt16();
            for (int i = 0; i < instances; ++i)
            {
                instancesId.Add(reader.ReadNetworkId());
            }
        }
    }
}
