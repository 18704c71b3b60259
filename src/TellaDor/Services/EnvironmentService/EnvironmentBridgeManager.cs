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

        protected abstract void OnSceneryServiceReady(IService service);

        public abstract void Apply(EnvironmentParams.TDaytime daytime);

        public abstract void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity);

        public virtual void Dispose()
        {
        }
    }
}
