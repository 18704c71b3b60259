using System;

namespace TellaDor.Services.Locutions
{
    /// <summary>
    /// The spoken instructions for the whole run: tells when one starts and ends.
    /// </summary>
    public interface IGlobalLocutionService
    {
        event Action OnSpeakStarted;

        event Action OnSpeakCompleted;
    }

    public class GlobalLocutionService : IGlobalLocutionService
    {
        public event Action OnSpeakStarted;

        public event Action OnSpeakCompleted;
    }
}
