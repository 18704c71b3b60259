/*
 * Copies the current exercise configuration and the original parameters from the context service,
 * then validates the parameters. A null configuration fails the plugin with group code 2, and
 * anything else reports completion. The parameters are validated even when the configuration is
 * null. Dispose clears both properties so later readers see null.
 */
using TellaDor.HUD;
using TellaDor.Services.Utils.Extensions;
using System.Collections.Generic;
using Zenject;



namespace TellaDor.Services.Orchestrator.Plugins
{
    public class TrainingManagerExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
    {
        [Inject]
        private IContextService context;
        public IExerciseConfiguration ExerciseConfiguration { get; private set; }

        public Dictionary<string, string> ExerciseParams { get; private set; }

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            this.ExerciseConfiguration = context.CurrentExerciseConfiguration;
            this.ExerciseParams = this.context.OriginalExerciseParameteres;
            this.context.ValidateParameters(ExerciseParams);
            if (ObjectUtil.IsNull(this.ExerciseConfiguration))
            {
                this.Failed(2, "Configuration is Null");
                return;
            }
            this.Initialized();
        }

        public override void Dispose()
        {
            this.ExerciseConfiguration = null;
            this.ExerciseParams = null;
            this.Disposed();
        }

     
    }
}
