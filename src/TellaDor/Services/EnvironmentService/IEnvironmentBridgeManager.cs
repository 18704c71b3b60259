using System;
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
}
