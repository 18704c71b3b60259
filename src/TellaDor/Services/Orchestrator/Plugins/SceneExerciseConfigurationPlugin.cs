/*
 * Provides the exercise configuration and parameters from optional Zenject bindings with the ids
 * "testConfiguration" and "testParameters" instead of from a context. When they are not bound,
 * both properties stay null. The parameters are still passed to ValidateParameters, and completion
 * is reported without any null check.
 */
using TellaDor.HUD;
using TellaDor.Services;
using System.Collections.Generic;
using Zenject;


namespace TellaDor.Services.Orchestrator.Plugins
{
    public class SceneExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
    {
        public IExerciseConfiguration ExerciseConfiguration { get; private set; }

        public Dictionary<string, string> ExerciseParams { get; private set; }

        /// <summary>
        /// InjectOptional leaves the field null when no binding with this id exists.
        /// </summary>
        [InjectOptional(Id = "testConfiguration")]
        private IExerciseConfiguration inyectedExerciseConfiguration;

        [InjectOptional(Id = "testParameters")]
        private Dictionary<string, string> testParameters;

        [Inject]
        private IContextService context;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            this.ExerciseConfiguration = inyectedExerciseConfiguration;
            this.ExerciseParams = this.testParameters;
            this.context.ValidateParameters(this.ExerciseParams);
            this.Initialized();
        }

        public override void Dispose()
        {
            this.Disposed();
        }

    }
}
