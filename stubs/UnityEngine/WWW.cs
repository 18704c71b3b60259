// Stand-in for UnityEngine: WWW, reading a file:// url at once; an image's texture takes the size its PNG header gives.
namespace UnityEngine
{
    public class WWW
    {
        public WWW(string url)
        {
            bytes = System.IO.File.ReadAllBytes(new System.Uri(url).LocalPath);
        }

        public byte[] bytes { get; }

        public Texture2D texture
        {
            get
            {
                bool png = bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
                return png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D();
            }
        }

        private int BigEndian(int offset)
        {
            return bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3];
        }
    }
}
