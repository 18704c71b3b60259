/*
 * Network message carrying one deformable-mesh tile's zone id, tile index and height values.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class DeformableMeshesStatusNetMessage : BaseNetMessage
    {
        public DeformableMeshStatusData Data = new DeformableMeshStatusData();

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(Data.ZoneId);
            writer.Write(Data.TileIndex);
            // A null heights array is sent with a length of zero, so the reader always gets a
            // count followed by that many floats.
            float[] heights = Data.HeightsArray ?? new float[0];
            writer.Write(heights.Length);
            foreach (float height in heights)
            {
                writer.Write(height);
            }
        }

        public override void Deserialize(NetworkReader reader)
        {
            // Fields are read in the order they were written, and the count sizes the array before
            // the heights fill it.
            Data = new DeformableMeshStatusData { ZoneId = reader.ReadInt32(), TileIndex = reader.ReadInt32() };
            Data.HeightsArray = new float[reader.ReadInt32()];
            for (int i = 0; i < Data.HeightsArray.Length; i++)
            {
                Data.HeightsArray[i] = reader.ReadSingle();
            }
        }
    }
}
