/*
 * Drives loading as a chain. Initialize resolves the first plugin type, and each plugin's
 * initialized event reports progress and then resolves the next, so plugins start strictly one at
 * a time in list order. After the last plugin, LoadComplete marks the orchestrator ready, runs the
 * scene initializers and fires the completion and go-to-simulation events. Tick delivers
 * go-to-simulation to handlers that subscribe late. A plugin error quits the application. Dispose
 * runs the exercise finalizers and then the scene finalizers, only after a complete load, and it
 * always disposes the plugins already resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TellaDor.HUD;
using TellaDor.Services.Orchestrator.Plugins;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Runs the plugins of the mode's list one after another, each resolved from the container by
    /// its interface; when the last is in, the exercise is loaded. At the end the exercise and the
    /// scene are finalized and the plugins disposed in reverse order.
    /// </summary>
    public class GlobalOrchestratorFromList : IOrchestrator, IInitializable, ITickable, IDisposable, TellaDor.Exceptions.IErrorHandler
    {
        [Inject]
        private DiContainer _container;

        /// <summary>
        /// The order of this list is the order of initialization and the reverse of the order of
        /// disposal.
        /// </summary>
        [Inject(Id = "orchestratorPlugins")]
        private List<Type> _pluginTypes;

        [Inject]
        private IHUDMessage _progressMessage;

        /// <summary>
        /// Resolved plugins in list order. A plugin is added before it initializes, so Dispose also
        /// reaches a plugin that never reported.
        /// </summary>
        private readonly List<IOrchestratorPlugin> _plugins = new List<IOrchestratorPlugin>();
        private readonly List<IInitializeInScene> _initializeInScene = new List<IInitializeInScene>();
        private readonly List<IFinalizeInScene> _finalizeInScene = new List<IFinalizeInScene>();
        private readonly List<IFinalizeInExercise> _finalizeInExercise = new List<IFinalizeInExercise>();

        public bool OrchestratorReady { get; private set; }

        public event Action OnLoadComplete;

        private event Action _onGoToSimulation;
        /// <summary>
        /// Handlers added after the load finished. Each one waits here for a single call on the
        /// next Tick.
        /// </summary>
        private readonly List<Action> _lateToSimulation = new List<Action>();

        /// <summary>
        /// The simulation begins (load complete) and ends (the scene is left); a handler added once
        /// the simulation runs is called on the next frame.
        /// </summary>
        public event Action OnGoToSimulationEvent
        {
            add
            {
                _onGoToSimulation += value;
                // By now the event has already fired, so a late subscriber is queued so that it
                // still gets one call.
                if (OrchestratorReady)
                {
                    _lateToSimulation.Add(value);
                }
            }
            remove
            {
                _onGoToSimulation -= value;
                // Removal also drops a call that is still queued, so unsubscribing before the next
                // Tick cancels it.
                _lateToSimulation.Remove(value);
            }
        }

        public event Action OnBackFromSimulationEvent;

        public event Action<string, float> OnLoadProgress;

        public void SubscribeInitializeInScene(IInitializeInScene subscriber)
        {
            _initializeInScene.Add(subscriber);
        }

        public void SubscribeFinalizeInScene(IFinalizeInScene subscriber)
        {
            _finalizeInScene.Add(subscriber);
        }

        public void SubscribeFinalizeInExercise(IFinalizeInExercise subscriber)
        {
            _finalizeInExercise.Add(subscriber);
        }

        public void Initialize()
        {
            InitializePlugin(0);
        }

        private void InitializePlugin(int index)
        {
            // Reached once every plugin has reported. An empty list therefore completes
            // immediately.
            if (index == _pluginTypes.Count)
            {
                LoadComplete();
                return;
            }
            // Resolving through the container gives the plugin its injections. The cast throws
            // InvalidCastException for a type that is not an IOrchestratorPlugin.
            var plugin = (IOrchestratorPlugin)_container.Resolve(_pluginTypes[index]);
            _plugins.Add(plugin);
            plugin.OnPluginInitialized += initialized =>
            {
                // Progress is the share of plugins done. For example, with 4 plugins the one at
                // index 1 reports 2/4 = 0.5 and the last reports 1.0. A plugin that reports inside
                // Initialize makes the chain recurse on the same call stack.
                OnLoadProgress?.Invoke(initialized.GetType().Name, (index + 1) / (float)_pluginTypes.Count);
                InitializePlugin(index + 1);
            };
            // A failing plugin stops the chain, because the next plugin is only resolved from the
            // initialized callback.
            plugin.OnPluginError += (error, code, reason) => Fail(plugin, error, code, reason);
            Debug.Log("Orchestrator: " + plugin.GetType().Name);
            plugin.Initialize(_progressMessage);
        }

        private void LoadComplete()
        {
            // Set first, so any handler added to OnGoToSimulationEvent from this point on is also
            // queued for the next Tick.
            OrchestratorReady = true;
            // ToList takes a snapshot, so a subscriber can register more subscribers without
            // breaking the loop.
            foreach (var subscriber in _initializeInScene.ToList())
            {
                subscriber.InitializeInScene();
            }
            Debug.Log("Orchestrator: load complete");
            OnLoadComplete?.Invoke();
            _onGoToSimulation?.Invoke();
        }

        public void Tick()
        {
            // The queue is copied and cleared before the calls, so a handler that subscribes again
            // is queued for the following frame instead of running in this loop.
            var late = _lateToSimulation.ToArray();
            _lateToSimulation.Clear();
            Array.ForEach(late, handler => handler());
        }

        /// <summary>
        /// Stops the load at the failing plugin and quits with its error code.
        /// </summary>
        private void Fail(IOrchestratorPlugin plugin, OrchestratorError error, int code, string reason)
        {
            Debug.LogError(string.Format("Orchestrator: {0} {1} with error code {2}: {3}", plugin.GetType().Name, error, code, reason));
            // In the Unity editor Application.Quit is ignored, so loading simply stays stopped at
            // this plugin.
            Application.Quit(code);
        }

        /// <summary>
        /// Runs the reboot of every rebootable plugin to its end, in plugin order.
        /// </summary>
        public void InvokeReboot()
        {
            // Plugins that are not IRebootable are skipped, and the rest keep their list order, so
            // each reboot finishes before the next one starts.
            foreach (var plugin in _plugins.OfType<IRebootable>())
            {
                RunToEnd(plugin.Reboot());
            }
        }

        /// <summary>
        /// Runs a coroutine synchronously inside one call and steps into each IEnumerator it
        /// yields. Any other yielded value, such as a wait instruction, is passed over without
        /// waiting.
        /// </summary>
        private static void RunToEnd(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
                if (routine.Current is IEnumerator nested)
                {
                    RunToEnd(nested);
                }
            }
        }

        public void Dispose()
        {
            // Only a finished load is finalized. A partial load only disposes the plugins it
            // resolved.
            if (OrchestratorReady)
            {
                OnBackFromSimulationEvent?.Invoke();
                // Explicit subscribers go first, then plugins that implement the interface. All
                // exercise finalization happens before any scene finalization.
                foreach (var subscriber in _finalizeInExercise.Concat(_plugins.OfType<IFinalizeInExercise>()).ToList())
                {
                    subscriber.FinalizeInExercise();
                }
                foreach (var subscriber in _finalizeInScene.Concat(_plugins.OfType<IFinalizeInScene>()).ToList())
                {
                    subscriber.FinalizeInScene();
                }
            }
            // Disposal runs in reverse order, so the last plugin initialized is the first one
            // disposed.
            for (int i = _plugins.Count - 1; i >= 0; i--)
            {
                _plugins[i].Dispose();
            }
            _plugins.Clear();
            // Cleared so that a repeated Dispose skips finalization and disposes nothing.
            OrchestratorReady = false;
            Debug.Log("Orchestrator: finalized");
        }
    }
}
