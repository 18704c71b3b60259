/*
 * Integration tests for the load pipeline: each starts the engine in Debug mode and checks which
 * scenes load, how orchestrator plugins report errors or readiness, the order services are
 * finalized in, the spawn-point button and the host's exit code. Three tests build their own
 * Zenject subcontainer off the started scene. There a single plugin or orchestrator runs against
 * only the bindings listed, and Initialize is called directly without running frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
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
            // The OnLoadComplete handler sets this flag and RunUntil polls it, so the subscription
            // must come before any frame runs.
            bool loadComplete = false;
            orchestrator.OnLoadComplete += () => loadComplete = true;

            RunUntil(() => loadComplete);

            Assert.True(orchestrator.OrchestratorReady);
            Assert.True(Resolve<IDataBusService>().IsServiceReady);
            Assert.True(SceneManager.GetSceneByName("Circuit_Core").isLoaded);
            Assert.True(SceneManager.GetSceneByName("Circuit_lighting").isLoaded);
            // Circuit's core and lighting scenes are expected loaded, while the "_oc" scene is
            // expected to stay unloaded.
            Assert.False(SceneManager.GetSceneByName("Circuit_oc").isLoaded);
        }

        [Fact]
        public void AListedServiceWithNoBindingFailsWithCode4()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var container = Scene.Container.CreateSubContainer();
            // The order list names IFinalizeInScene, but the subcontainer binds nothing for it, so
            // the loader finds nothing at index 0; the reason text carries that index.
            container.BindInstance(new List<Type> { typeof(IFinalizeInScene) }).WithId("initializationOrder");
            container.Bind<IServicesLoaderPlugin>().To<ServicesLoaderPlugin>().AsSingle();
            var plugin = container.Resolve<IServicesLoaderPlugin>();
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
            // Both plugin types are listed, but only the configuration plugin is bound; the load
            // is expected to stop there.
            container.BindInstance(new List<Type> { typeof(IExerciseConfigurationPlugin), typeof(IScenesLoaderPlugin) }).WithId("orchestratorPlugins");
            container.Bind<IExerciseConfigurationPlugin>().To<SimExerciseConfigurationPlugin>().AsSingle();
            container.BindInterfacesAndSelfTo<GlobalOrchestratorFromList>().AsSingle();
            var orchestrator = container.Resolve<GlobalOrchestratorFromList>();

            orchestrator.Initialize();

            // The failure ends the run through EngineLoop with a quit request and exit code 2, and
            // the orchestrator never becomes ready.
            Assert.True(EngineLoop.QuitRequested);
            Assert.Equal(2, EngineLoop.ExitCode);
            Assert.False(orchestrator.OrchestratorReady);
        }

        [Fact]
        public void WithoutAScenarioTheScenesLoaderCompletesTheLoadAtOnce()
        {
            Start(Mode.Debug, "SCENARIO=Circuit");
            var container = Scene.Container.CreateSubContainer();
            container.BindInstance(new List<Type> { typeof(IExerciseConfigurationPlugin), typeof(IScenesLoaderPlugin) }).WithId("orchestratorPlugins");
            // The test parameters hold only VEHICLE_TYPE, so with no SCENARIO the orchestrator is
            // expected ready right after Initialize, with no frame run.
            container.BindInstance(new Dictionary<string, string> { { "VEHICLE_TYPE", "Car" } }).WithId("testParameters");
            container.Bind<IExerciseConfigurationPlugin>().To<SceneExerciseConfigurationPlugin>().AsSingle();
            container.Bind<IScenesLoaderPlugin>().To<ScenesLoaderPlugin>().AsSingle();
            container.BindInterfacesAndSelfTo<GlobalOrchestratorFromList>().AsSingle();
            var orchestrator = container.Resolve<GlobalOrchestratorFromList>();

            orchestrator.Initialize();

            Assert.True(orchestrator.OrchestratorReady);
        }

        [Fact]
        public void ServicesAreFinalizedInReverseOrder()
        {
            var log = new List<string>();
            // Subscribing before StartLoaded captures the startup lines that are counted to learn
            // how many services started.
            Application.logMessageReceived += (message, stack, type) => log.Add(message);
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            int started = log.Count(m => m.Contains("initialization completed in Scene"));

            Scene.Dispose();
            Scene = null;

            // The regex takes the index in each FinalizeInScene line's trailing "( n )"; with 12
            // started services the expected sequence is 11, 10, … 0.
            var finalized = log.Select(m => Regex.Match(m, @"FinalizeInScene: .*\( (\d+) \)$")).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value));
            // More than ten starts keeps an empty or tiny log from passing the order check.
            Assert.True(started > 10);
            Assert.Equal(Enumerable.Range(0, started).Reverse(), finalized);
        }

        [Fact]
        public void TheNextSpawnPointButtonMovesTheCarToTheScenariosNextSpawnPointAndBackToTheFirst()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            Transform car = GameObject.Find("Car(Clone)").transform;

            Press("NextSpawnPoint");
            // The first press moves the car to the scenario's second spawn point at z 50; the
            // second wraps back to the first at the origin.
            Assert.Equal(new Vector3(0, 0, 50), car.position);
            Press("NextSpawnPoint");
            Assert.Equal(Vector3.zero, car.position);
        }

        [Fact]
        public void TheHostEndsWithCode1BeforeAnyFrameOnAnUnknownInputAction()
        {
            // "Dmp" is not a known input action, so Main returns 1, and a frameCount of 0 shows no
            // frame ran.
            Assert.Equal(1, global::Program.Main(new[] { "Debug", "SCENARIO=Circuit", "--axis", "20", "Dmp", "1" }));
            Assert.Equal(0, Time.frameCount);
        }
    }
}
