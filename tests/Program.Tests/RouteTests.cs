using System.Collections.Generic;
using System.IO;
using System.Linq;
using RouteCreator;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RouteTests : EngineTest
    {
        private static string Exercise(string name)
        {
            return Path.Combine(Application.streamingAssetsPath, "TrainingManager", name, name + ".tm");
        }

        [Fact]
        public void TheRoutesExerciseDrawsItsCircuitLineAndItsWalkerFollowsTheFreeRoute()
        {
            var messages = new List<string>();
            Application.logMessageReceived += (message, stack, type) => messages.Add(message);
            Start(Mode.TrainingManager, "TMFilePath=" + Exercise("Routes"), "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            RunUntil(() => messages.Contains("Routes started"));
            var walker = Resolve<FreeRouteRuntimeManager>()._freeRoutes["Walker"]._character.transform;
            RunUntil(() => walker.gameObject.activeInHierarchy && walker.position.z > 3f, 1000);

            var line = Object.FindObjectOfType<CircuitLineRenderer>()._unityEngineLineRender;
            var points = new Vector3[line.positionCount];
            line.GetPositions(points);
            Assert.Equal(new Vector3(-3f, 0.05f, 0f), points.First());
            Assert.Equal(new Vector3(-3f, 0.05f, 20f), points.Last());
            Assert.Equal(0.2f, line.startWidth);
            Assert.Equal(new Color(1, 1, 0, 1), line.material.color);
            Assert.Equal(5f, walker.position.x, 2);
            Assert.DoesNotContain(messages, m => m.Contains("Exception"));
        }
    }
}
