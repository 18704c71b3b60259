/*
 * Carries a spawn position and rotation, written as a Vector3 and then a Quaternion through the
 * UNET writer and read back in the same order; the empty constructor serves the receiver.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public partial class PISpawnPositionNetMessage : BaseNetMessage
    {
        public Vector3 position;
        public Quaternion rotation;

        public PISpawnPositionNetMessage()
        { }

        public PISpawnPositionNetMessage(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public override void Deserialize(NetworkReader reader)
        {
            position = reader.ReadVector3();
            rotation = reader.ReadQuaternion();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(position);
            writer.Write(rotation);
        }
    }
}
