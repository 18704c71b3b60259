using System;

namespace TellaDor.Services
{
    /// <summary>
    /// Reads the student's fingerprint and keeps it in the forms the driving-school systems take.
    /// </summary>
    public interface IFingerprintService
    {
        /// <summary>
        /// Tells whether the last read succeeded.
        /// </summary>
        event Action<bool> ReadFingerprintDone;

        string WSQFingerprint { get; }

        string SocratesFingerprint { get; }

        string ProSimuladorFingerprint { get; }

        void ReadFingerPrint();
    }
}
