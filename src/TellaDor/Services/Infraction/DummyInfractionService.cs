/*
 * Implements IInfractionService without tracking anything. Initialization marks it ready and
 * raises OnServiceReady at once, every count is zero, subscriptions are ignored, and infraction
 * display always reads as on.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    public class DummyInfractionService : IInfractionService
    {
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        /// <summary>
        /// Never assigned, so it stays null.
        /// </summary>
        public string ServiceName { get; }
        public bool IsServiceReady { get; private set; }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            // Subscribers attached after this call miss the event and have to read IsServiceReady.
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene() { }

        public void OnExerciseEndInScene()
        {
            // Only the ready flag changes here; FinalizeInScene does nothing.
            IsServiceReady = false;
        }

        public int Count(Category category)
        {
            return 0;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            // Do nothing
        }

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            // Do nothing
        }

        public int Count(InfractionId id)
        {
            return 0;
        }

        public void SetDisplayInfractions(bool display)
        {
            // Nothing to do here
        }

        public bool GetDisplayInfractions()
        {
            return true;
        }
    }
}
