/*
 * Contract for orchestrator plugins: Initialize starts the work with a HUD progress message. The
 * events report that the plugin is initialized or disposed, or that it failed, with a code and a
 * reason.
 */
using System;
using TellaDor.HUD;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IOrchestratorPlugin : IDisposable
    {
        event OrchestratorPluginEvent OnPluginInitialized;

        event OrchestratorPluginEvent OnPluginDisposed;

        event OrchestratorPluginErrorEvent OnPluginError;

        void Initialize(IHUDMessage progressMessage);
    }
}
