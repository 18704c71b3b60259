/*
 * Base for orchestrator plugins: it holds injected configuration, coroutine and GUI services,
 * raises initialized, disposed and error events for the orchestrator, and offers logging and
 * progress helpers. Initialize must run first, because it stores the progress message that
 * PrintProgress and DoDelay write to and reads the load delay.
 */
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public abstract class BaseOrchestratorPlugin : IOrchestratorPlugin
    {
        [Inject] protected IConfiguration globalConfiguration;
        [Inject] protected ICoroutineService coroutineService;
        [Inject] private IGUIService guiService;
        private HUD.IHUDMessage progressMessage;
        /// <summary>
        /// Static, so every plugin shares one delay, and each Initialize call overwrites it with
        /// the currently configured value.
        /// </summary>
        private static float DelayTime;

        public abstract void Dispose();

        public event OrchestratorPluginEvent OnPluginInitialized;

        public event OrchestratorPluginEvent OnPluginDisposed;

        public event OrchestratorPluginErrorEvent OnPluginError;

        public virtual void Initialize(HUD.IHUDMessage progressMessage)
        {
            this.progressMessage = progressMessage;
            DelayTime = GetLoadDelayTime();
        }

        protected void Initialized()
        {
            if (OnPluginInitialized != null)
                OnPluginInitialized(this);
        }

        protected void Disposed()
        {
            if (OnPluginDisposed != null)
                OnPluginDisposed(this);
        }

        protected void Failed(int errorCode, string reason)
        {
            // Always reports OrchestratorError.LoadFailed; only the code and reason come from the
            // caller.
            if (OnPluginError != null)
                OnPluginError(OrchestratorError.LoadFailed, errorCode, reason);
        }

        protected void DoDelay(string message, Action actionAfterDelay)
        {
            coroutineService.StartCoroutine(this, DelayCall(message, actionAfterDelay));
        }

        /// <summary>
        /// Shows the message at once, waits DelayTime seconds, then runs the action.
        /// </summary>
        private IEnumerator<float> DelayCall(string message, Action actionAfterDelay)
        {
            PrintProgress(message);
            yield return CoroutineUtils.WaitForSeconds(DelayTime);
            actionAfterDelay();
        }

        protected float GetLoadDelayTime() {
            int loadDelay;
            try
            {
                loadDelay = globalConfiguration.GetIntValue("Configuration_Load_Delay");
            } catch(Exception)
            {
                // Any exception from the lookup falls back to 0, so a plugin without this setting
                // loads with no delay.
                loadDelay = 0;
            }
            return loadDelay; 
        }

        protected virtual string LogTag()
        {
            // The full type name is prefixed with no separator, so log messages must supply their
            // own leading spacing.
            return this.GetType().ToString();
        }

        protected void Log(string message)
        {
            Debug.Log(LogTag() + message);
        }

        protected void LogWarning(string message)
        {
            Debug.LogWarning(LogTag() + message);
        }

        protected void LogError(string message)
        {
            Debug.LogError(LogTag() + message);
        }

        protected void PrintProgress(string progress)
        {
            // Reuses the single message object passed to Initialize, changing its text before
            // showing it again.
            progressMessage.message = progress;
            guiService.ShowMessage(progressMessage);
        }
    }
}
