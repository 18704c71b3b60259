/*
 * Takes the current exercise configuration and the original parameters from the context service
 * and validates the parameters. It fails with group code 2 when the configuration is null and
 * otherwise reports completion. Validation runs before the null check, so parameters are validated
 * even in the failing case. Dispose sets both properties back to null.
 */
using TellaDor.HUD;
using TellaDor.Services.Utils.Extensions;
using System.Collections.Generic;
using Zenject;



namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SimExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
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
