// Stand-in for the fingerprint reader device: the finger the host or a test places on it, scanned into the image formats the reader exports.
using System.Text;

namespace Fingerprint
{
    /// <summary>
    /// A scan in the reader's export formats: the compressed image (WSQ), the template (FIR) and
    /// the picture (JPG).
    /// </summary>
    public class FingerprintScan
    {
        public byte[] Wsq;
        public byte[] Fir;
        public byte[] Jpg;
    }

    public static class FingerprintReader
    {
        static FingerprintReader()
        {
            UnityEngine.EngineLoop.Resetting += () => Finger = null;
        }

        /// <summary>
        /// The finger on the reader, or null with none.
        /// </summary>
        public static string Finger;

        /// <summary>
        /// Scans the finger on the reader; null when there is none. Each format holds the finger's
        /// print after the format's name.
        /// </summary>
        public static FingerprintScan Capture()
        {
            if (Finger == null)
            {
                return null;
            }
            return new FingerprintScan { Wsq = Export("WSQ"), Fir = Export("FIR"), Jpg = Export("JPG") };
        }

        private static byte[] Export(string format)
        {
            return Encoding.UTF8.GetBytes(format + ":" + Finger);
        }
    }
}
