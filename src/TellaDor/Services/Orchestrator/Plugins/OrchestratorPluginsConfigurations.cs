/*
 * Defines, for each run mode, the ordered list of plugin interface types the orchestrator
 * resolves. Every mode starts from exercise configuration, scene loading, scene injection and
 * service loading, and the modes differ only in which network or training-manager steps are added.
 */
using System;
using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public static class OrchestratorPluginsConfigurations
    {
        /// <summary>
        /// Network steps surround scene work: connect and send configuration first, spawn objects
        /// and set ready after the scenes load, and start the authority behaviours after services.
        /// The exercise instantiator comes last.
        /// </summary>
        public static readonly List<Type> SimulationConfiguration = new List<Type>
        {
            typeof(INetInitializeFirstStepPlugin),
            typeof(IExerciseConfigurationPlugin),
            typeof(IScenesLoaderPlugin),            
            typeof(INetInitializeSecondStepPlugin),
            typeof(ISceneInjectPlugin),
            typeof(IServicesLoaderPlugin),
            typeof(INetInitializeThirdStepPlugin),
            typeof(IExerciseInstantiatorPlugin)
        };


        /// <summary>
        /// Replay uses only the four shared steps and has no network step.
        /// </summary>
        public static readonly List<Type> ReplayConfiguration = new List<Type>
        {
            typeof(IExerciseConfigurationPlugin),
            typeof(IScenesLoaderPlugin),
            typeof(ISceneInjectPlugin),
            typeof(IServicesLoaderPlugin)            
        };

        /// <summary>
        /// The training-manager loader sits between scene injection and service loading.
        /// </summary>
        public static readonly List<Type> TrainingManagerConfiguration = new List<Type>
        {
            typeof(IExerciseConfigurationPlugin),
            typeof(IScenesLoaderPlugin),
            typeof(ISceneInjectPlugin),
            typeof(ITMLoaderPlugin),
            typeof(IServicesLoaderPlugin)
        };

        /// <summary>
        /// Runs the third network step without the first two, so authority behaviours start without
        /// a prior connection step.
        /// </summary>
        public static readonly List<Type> DebugConfiguration = new List<Type>
        {
            typeof(IExerciseConfigurationPlugin),
            typeof(IScenesLoaderPlugin),
            typeof(ISceneInjectPlugin),
            typeof(IServicesLoaderPlugin),
            typeof(INetInitializeThirdStepPlugin),


        };
    }
}
