using System;
using UnityEngine;

namespace TellaDor.Services.Locutions
{
    /// <summary>
    /// Speaks a locution for a time that grows with its length, then reports it completed; a new
    /// locution or a stop ends the current one without completing it.
    /// </summary>
    public class GlobalLocutionService : MonoBehaviour, IGlobalLocutionService
    {
        private const float SecondsPerCharacter = 0.05f;

        private float remaining = -1;

        public event Action OnSpeakStarted;
        public event Action OnSpeakCompleted;

        public void Speak(string locution)
        {
            Debug.Log("[Locution] " + locution);
            remaining = locution.Length * SecondsPerCharacter;
            OnSpeakStarted?.Invoke();
        }

        public void Stop()
        {
            remaining = -1;
        }

        public void ClearLocutions()
        {
            Stop();
        }

        public void Update()
        {
            if (remaining < 0)
            {
                return;
            }
            remaining -= Time.deltaTime;
            if (remaining < 0)
            {
                OnSpeakCompleted?.Invoke();
            }
        }
    }
}
