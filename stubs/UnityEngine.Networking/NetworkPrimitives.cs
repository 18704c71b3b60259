// Stand-in for UnityEngine.Networking (UNet): the writer's and reader's numbers, vectors, rotations and colours; a packed uint takes 7 bits a byte.
namespace UnityEngine.Networking
{
    public partial class NetworkWriter
    {
        public void Write(bool value) => _writer.Write(value);

        public void Write(short value) => _writer.Write(value);

        public void Write(ushort value) => _writer.Write(value);

        public void Write(float value) => _writer.Write(value);

        public void Write(double value) => _writer.Write(value);

        public void Write(Vector3 value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
        }

        public void Write(Quaternion value)
        {
            Write(value.x);
            Write(value.y);
            Write(value.z);
            Write(value.w);
        }

        public void Write(Color value)
        {
            Write(value.r);
            Write(value.g);
            Write(value.b);
            Write(value.a);
        }

        /// <summary>
        /// Seven bits go in each byte, low bits first, with the high bit set on all but the last:
        /// 300 gives 0xAC then 0x02; UNet packs differently (values up to 240 take one byte), so
        /// these bytes don't match UNet's.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            while (value >= 0x80)
            {
                _writer.Write((byte)(value | 0x80));
                value >>= 7;
            }
            _writer.Write((byte)value);
        }
    }

    public partial class NetworkReader
    {
        public uint Length => (uint)_reader.BaseStream.Length;

        public uint Position => (uint)_reader.BaseStream.Position;

        public bool ReadBoolean() => _reader.ReadBoolean();

        public short ReadInt16() => _reader.ReadInt16();

        public ushort ReadUInt16() => _reader.ReadUInt16();

        public float ReadSingle() => _reader.ReadSingle();

        public double ReadDouble() => _reader.ReadDouble();

        public Vector3 ReadVector3() => new Vector3(ReadSingle(), ReadSingle(), ReadSingle());

        public Quaternion ReadQuaternion() => new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());

        public Color ReadColor() => new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = _reader.ReadByte();
                value |= (uint)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return value;
                }
            }
        }
    }
}
