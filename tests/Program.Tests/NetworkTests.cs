using System.IO;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.Statistics;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Zenject;

namespace Tests
{
    public class NetworkTests : EngineTest
    {
        [Fact]
        public void SimulationTakesTheExerciseFromTheServerOverTheLoopbackNetwork()
        {
            Start(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");

            RunUntil(() => Resolve<IStatisticService>().IsServiceReady);

            var plugin = Resolve<IExerciseConfigurationPlugin>();
            var context = ProjectContext.Instance.Container.Resolve<IContextService>();
            Assert.IsType<NetExerciseConfigurationPlugin>(plugin);
            Assert.Equal("FREE_PRACTICE", plugin.ExerciseConfiguration.ExerciseTemplate.Id);
            Assert.Equal("Car", plugin.ExerciseParams["VEHICLE_TYPE"]);
            Assert.Equal("Circuit", context.OriginalExerciseParameteres["SCENARIO"]);
            Assert.True(NetworkServer.connections[0].isReady);
        }

        [Fact]
        public void ReplayLoadsTheExerciseRecordedAtTheHeadOfTheFile()
        {
            string path = Path.GetTempFileName();
            var writer = new NetworkWriter();
            var parameters = new System.Collections.Generic.Dictionary<string, string> { { "SCENARIO", "Urban" }, { "VEHICLE_TYPE", "Car" } };
            new ExerciseParametersNetMessage(new ExerciseConfiguration(new ExerciseTemplate { Id = "FREE_PRACTICE" }), parameters).Serialize(writer);
            File.WriteAllBytes(path, writer.ToArray());
            Start(Mode.Replay, "ReplayFilePath=" + path);
            bool loadComplete = false;
            Resolve<IOrchestrator>().OnLoadComplete += () => loadComplete = true;

            RunUntil(() => loadComplete);

            Assert.Equal("Urban", ProjectContext.Instance.Container.Resolve<IContextService>().OriginalExerciseParameteres["SCENARIO"]);
            Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Urban_Core").isLoaded);
        }

        [Fact]
        public void ReplayFailsWithCode5WhenTheFileIsMissing()
        {
            Assert.Throws<FileNotFoundException>(() => Start(Mode.Replay, "ReplayFilePath=/no/such.replay"));

            Assert.Equal(5, EngineLoop.ExitCode);
        }
    }
}
