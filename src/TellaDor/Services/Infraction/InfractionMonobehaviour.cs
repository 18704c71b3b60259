using System;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Base of an infraction detector: the infraction service creates it, calls Init and hears
    /// each event it fires.
    /// </summary>
    public abstract class InfractionMonobehaviour : MonoBehaviour
    {
        public InfractionId id;
        public Category category;
        public string locutionKey;

        protected bool _initialized;
        private int _eventCount;

        public event Action<InfractionMonobehaviour> OnInfraction;

        public virtual int EventCount => _eventCount;

        public abstract void Init();

        public abstract bool IsInfringing();

        protected virtual void FireInfractionEvent()
        {
            _eventCount++;
            OnInfraction?.Invoke(this);
        }

        public virtual void Dispose()
        {
            Destroy(this);
        }
    }
}
