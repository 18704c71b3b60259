using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Takes the environment to one system of the scene (the sky, ...), once that system is ready.
    /// </summary>
    public interface IEnvironmentBridgeManager : IDisposable
    {
        bool IsBridgeReady { get; }

        event Action<IEnvironmentBridgeManager> OnBridgeReady;

        void Initialize(Transform transform);

        void Apply(EnvironmentParams.TDaytime daytime);

        void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity);
    }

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

    /// <summary>
    /// The hour of each daytime.
    /// </summary>
    public class DaytimeModifier : ModifierEnvironment
    {
        public class Daytime
        {
            public float DaytimeHour;
        }

        public DaytimeModifier() : base(EnvironmentParams.TModifiers.DAYTIME)
        {
        }

        public Dictionary<EnvironmentParams.TDaytime, Daytime> Dictionary { get; } = new Dictionary<EnvironmentParams.TDaytime, Daytime>();
    }
}
