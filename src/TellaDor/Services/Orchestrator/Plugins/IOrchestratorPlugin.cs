using System;
using System.Collections;
using System.Collections.Generic;
using TellaDor.HUD;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public enum OrchestratorError
    {
        LoadFailed
    }

    public delegate void OrchestratorPluginEvent(IOrchestratorPlugin plugin);

    public delegate void OrchestratorPluginErrorEvent(OrchestratorError error, int errorCode, string reason);

    public interface IOrchestratorPlugin : IDisposable
    {
        event OrchestratorPluginEvent OnPluginInitialized;

        event OrchestratorPluginEvent OnPluginDisposed;

        event OrchestratorPluginErrorEvent OnPluginError;

        void Initialize(IHUDMessage progressMessage);
    }

    public interface IRebootable
    {
        IEnumerator Reboot();
    }

    public interface IExerciseConfigurationPlugin : IOrchestratorPlugin
    {
        IExerciseConfiguration ExerciseConfiguration { get; }

        Dictionary<string, string> ExerciseParams { get; }
    }

    public interface IScenesLoaderPlugin : IOrchestratorPlugin { }

    public interface ISceneInjectPlugin : IOrchestratorPlugin { }

    public interface IServicesLoaderPlugin : IOrchestratorPlugin, IFinalizeInScene, IFinalizeInExercise { }

    public interface IExerciseInstantiatorPlugin : IOrchestratorPlugin { }

    public interface IGIReadyPlugin : IOrchestratorPlugin { }

    public interface ITMLoaderPlugin : IOrchestratorPlugin { }

    public interface INetInitializeFirstStepPlugin : IOrchestratorPlugin { }

    public interface INetInitializeSecondStepPlugin : IOrchestratorPlugin { }

    public interface INetInitializeThirdStepPlugin : IOrchestratorPlugin { }

    /// <summary>
    /// Orders items by their position in a reference list; items not in it go last.
    /// </summary>
    public class ComparerBySortedArray<T> : IComparer<T>
    {
        private readonly IList<T> _sorted;

        public ComparerBySortedArray(IList<T> sorted)
        {
            _sorted = sorted;
        }

        public int Compare(T x, T y)
        {
            return Position(x).CompareTo(Position(y));
        }

        private int Position(T item)
        {
            int index = _sorted.IndexOf(item);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
