/*
 * Carries a deformable surface's initial texture: an id, a pixel length, an element count and then
 * that many floats. Deserialize checks the count against the bytes left in the reader before
 * allocating, so a bad count fails with IndexOutOfRangeException instead of creating an oversized
 * array.
 */
using System;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
    public class DefSurfInitialStatusMessage : BaseNetMessage
    {
        public int id;
        public int pixelsLength;
        public int length;
        public float[] texture;

        public DefSurfInitialStatusMessage()
        { }

        public DefSurfInitialStatusMessage(int id,int pixelsLength, int length, float[] texture)
        {
            this.id = id;
            this.pixelsLength = pixelsLength;
            this.length = length;
            this.texture = texture;
        }

        public override void Deserialize(NetworkReader reader)
        {
            id = reader.ReadInt32();
            pixelsLength = reader.ReadInt32();
            length = reader.ReadInt32();

            long remainingBytes = (long)reader.Length - reader.Position;
            // Each float takes four bytes, so with 40 bytes left any length above 10, or any
            // negative length, is rejected.
            if (length < 0 || length > remainingBytes / sizeof(float))
            {
                throw new IndexOutOfRangeException("DefSurfInitialStatusMessage: texture length out of range " + length);
            }

            var texture = new float[length];

            for (var i = 0; i < length; i++)
            {
                texture[i] = reader.ReadSingle();
            }

            this.texture = texture;
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(id);
            writer.Write(pixelsLength);
            writer.Write(length);

            // Writes exactly length values, so texture must hold at least that many.
            for (var i = 0; i < length; i++)
            {
                writer.Write(texture[i]);
            }
        }
    }
}
