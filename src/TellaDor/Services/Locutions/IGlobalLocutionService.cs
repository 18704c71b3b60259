using System;

namespace TellaDor.Services.Locutions
{
    /// <summary>
    /// Speaks the exercise's locutions, one at a time.
    /// </summary>
    public interface IGlobalLocutionService
    {
        event Action OnSpeakStarted;
        event Action OnSpeakCompleted;

        void Speak(string locution);
        void Stop();
        void ClearLocutions();
    }
}
