using System;
using Fingerprint;

namespace TellaDor.Services
{
    /// <summary>
    /// Reads the finger on the reader: the compressed image, the template for Socrates and the
    /// picture for ProSimulador, each in base64.
    /// </summary>
    public class FingerprintService : IFingerprintService
    {
        public event Action<bool> ReadFingerprintDone;

        public string WSQFingerprint { get; private set; }

        public string SocratesFingerprint { get; private set; }

        public string ProSimuladorFingerprint { get; private set; }

        public void ReadFingerPrint()
        {
            FingerprintScan scan = FingerprintReader.Capture();
            if (ObjectUtil.IsNotNull(scan))
            {
                WSQFingerprint = Convert.ToBase64String(scan.Wsq);
                SocratesFingerprint = Convert.ToBase64String(scan.Fir);
                ProSimuladorFingerprint = Convert.ToBase64String(scan.Jpg);
            }
            ReadFingerprintDone?.Invoke(ObjectUtil.IsNotNull(scan));
        }
    }
}
