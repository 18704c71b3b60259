using System;
using System.Collections.Generic;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests
{
    public class PipelineTests : EngineTest
    {
        [Fact]
        public void DebugPipelineLoadsTheScenesAndStartsTheServicesInOrder()
        {
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var orchestrator = Resolve<IOrchestrator>();
            bool loadComplete = false;
            orchestrator.OnLoadComplete += () => loadComplete = true;

            RunUntil(() => loadComplete);

            Assert.True(orchestrator.OrchestratorReady);
            Assert.True(Resolve<IDataBusService>().IsServiceReady);
            Assert.True(SceneManager.GetSceneByName("Circuit_Core").isLoaded);
            Assert.True(SceneManager.GetSceneByName("Circuit_lighting").isLoaded);
            Assert.False(SceneManager.GetSceneByName("Circuit_oc").isLoaded);
        }

        [Fact]
        public void AListedServiceWithNoBindingFailsWithCode4()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var container = Scene.Container.CreateSubContainer();
            container.BindInstance(new List<Type> { typeof(IFinalizeInScene) }).WithId("initializationOrder");
            var plugin = container.Instantiate<ServicesLoaderPlugin>();
            int code = 0;
            string reason = null;
            plugin.OnPluginError += (error, errorCode, errorReason) => { code = errorCode; reason = errorReason; };

            plugin.Initialize(new IndicationMessageData(string.Empty, string.Empty));

            Assert.Equal(4, code);
            Assert.Equal("Service 0 is null", reason);
        }

        [Fact]
        public void TheConfigurationPluginWithoutAConfigurationStopsTheLoadWithCode2()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var container = Scene.Container.CreateSubContainer();
            container.BindInstance(new List<Type> { typeof(IExerciseConfigurationPlugin), typeof(IScenesLoaderPlugin) }).WithId("orchestratorPlugins");
            container.Bind<IExerciseConfigurationPlugin>().To<SimExerciseConfigurationPlugin>().AsSingle();
            var orchestrator = container.Instantiate<GlobalOrchestratorFromList>();

            orchestrator.Initialize();

            Assert.True(EngineLoop.QuitRequested);
            Assert.Equal(2, EngineLoop.ExitCode);
            Assert.False(orchestrator.OrchestratorReady);
        }

        [Fact]
        public void ServicesAreFinalizedInReverseOrder()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var finalized = new List<string>();
            var container = Scene.Container.CreateSubContainer();
            container.BindInstance(new List<Type> { typeof(IFirstService), typeof(ISecondService) }).WithId("initializationOrder");
            container.Bind<ISceneService>().FromInstance(new SecondService(finalized));
            container.Bind<ISceneService>().FromInstance(new FirstService(finalized));
            var plugin = container.Instantiate<ServicesLoaderPlugin>();
            bool initialized = false;
            plugin.OnPluginInitialized += _ => initialized = true;
            plugin.Initialize(new IndicationMessageData(string.Empty, string.Empty));
            RunUntil(() => initialized);

            plugin.FinalizeInScene();

            Assert.Equal(new[] { "init IFirstService", "init ISecondService", "end ISecondService", "end IFirstService" }, finalized);
        }

        public interface IFirstService : ISceneService { }

        public interface ISecondService : ISceneService { }

        private class FirstService : RecordingService, IFirstService
        {
            public FirstService(List<string> log) : base(log, nameof(IFirstService)) { }
        }

        private class SecondService : RecordingService, ISecondService
        {
            public SecondService(List<string> log) : base(log, nameof(ISecondService)) { }
        }

        private abstract class RecordingService : ISceneService
        {
            private readonly List<string> _log;

            protected RecordingService(List<string> log, string name) { _log = log; ServiceName = name; }

            public string ServiceName { get; }
            public bool IsServiceReady { get; private set; }
            public event ServiceReady OnServiceReady;
            public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }

            public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
            {
                _log.Add("init " + ServiceName);
                OnServiceReady?.Invoke(this);
            }

            public void OnExerciseEndInScene() { }

            public void FinalizeInScene() => _log.Add("end " + ServiceName);
        }
    }
}
