using System;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public abstract class EnvironmentBridgeManager : IEnvironmentBridgeManager
    {
        protected IConfiguration _configuration;

        protected EnvironmentBridgeManager(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public bool IsBridgeReady { get; private set; }

        public event Action<IEnvironmentBridgeManager> OnBridgeReady;

        /// <summary>
        /// What the system's effects follow: the main vehicle.
        /// </summary>
        protected Transform TransformParent { get; private set; }

        public virtual void Initialize(Transform transform)
        {
            TransformParent = transform;
        }

        protected void SendBridgeReady()
        {
            IsBridgeReady = true;
            OnBridgeReady?.Invoke(this);
        }

        protected virtual void OnSceneryServiceReady(IService service)
        {
        }

        /// <summary>
        /// A system that does not change with the daytime or the weather keeps these empty.
        /// </summary>
        public virtual void Apply(EnvironmentParams.TDaytime daytime)
        {
        }

        public virtual void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
