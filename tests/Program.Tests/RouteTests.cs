/*
 * Tests for Training Manager route exercises. Each loads an exercise file in TrainingManager mode
 * on Circuit, waits for "Routes started" and for the free-route walker to pass z 3, then checks
 * the drawn circuit line, car and traffic placement, walker looping and node editing. Variants are
 * made by text replacement in the exercise XML, for example moving the car's start z from -10.
 */
using System.Collections.Generic;
using System.Linq;
using RouteCreator;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class RouteTests : EngineTest
    {
        /// <summary>
        /// Every log message goes here; tests use it to wait for "Routes started" and to check that
        /// no exception was logged.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        private Transform Load(string exercise)
        {
            // The handler is added on each Load call, and each test calls Load once.
            Application.logMessageReceived += (message, stack, type) => _messages.Add(message);
            Start(Mode.TrainingManager, "TMFilePath=" + exercise, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            RunUntil(() => _messages.Contains("Routes started"));
            var walker = Resolve<FreeRouteRuntimeManager>()._freeRoutes["Walker"]._character.transform;
            // The walker must be active and past z 3, with 1000 passed as RunUntil's second
            // argument, so every test starts with the route already moving.
            RunUntil(() => walker.gameObject.activeInHierarchy && walker.position.z > 3f, 1000);
            return walker;
        }

        private CircuitLineController Line()
        {
            // Returns the first circuit line of the exercise template the context service
            // currently holds.
            return Resolve<IContextService>().CurrentExerciseConfiguration.ExerciseTemplate.TrainingManagerExercise.CircuitLines[0];
        }

        [Fact]
        public void TheRoutesExerciseDrawsItsCircuitLineAndItsWalkerFollowsTheFreeRoute()
        {
            var walker = Load(TMExercise("Routes"));

            var line = Object.FindObjectOfType<CircuitLineRenderer>()._unityEngineLineRender;
            var points = new Vector3[line.positionCount];
            line.GetPositions(points);
            // The line runs along x -3 from z 0 to z 20, lifted to y 0.05.
            Assert.Equal(new Vector3(-3f, 0.05f, 0f), points.First());
            Assert.Equal(new Vector3(-3f, 0.05f, 20f), points.Last());
            Assert.Equal(0.2f, line.startWidth);
            Assert.Equal(new Color(1, 1, 0, 1), line.material.color);
            Assert.Equal(5f, walker.position.x, 2);
            Assert.DoesNotContain(_messages, m => m.Contains("Exception"));
        }

        [Fact]
        public void ACarStartingOnAPlayedLinesPlaceCountsNoCollision()
        {
            // Moves the car's start from z -10 to the origin, where the played line starts, and
            // expects no collision there.
            Load(TMExerciseVariant("Routes", "RoutesAtOrigin", tm => tm.Replace("<z>-10</z>", "<z>0</z>")));

            Assert.Equal(Vector3.zero, Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform.position);
            Assert.Equal(0, Resolve<IInfractionService>().Count(InfractionId.Collision));
        }

        [Fact]
        public void ATrafficCarWhereTheCarIsPutIsParkedSoTheyDoNotCollide()
        {
            // Four lane points at z 40, 45, 50 and 55, each 5 apart; the car is then started at z
            // 40, on the first of them.
            var lane = new TSLaneInfo { points = Enumerable.Range(0, 4).Select(i => new TSPoints { point = new Vector3(0f, 0f, 40f + 5f * i), distanceToNextPoint = 5f }).ToArray() };
            new GameObject("Lanes").AddComponent<TSMainManager>().lanes = new[] { lane };
            Load(TMExerciseVariant("Routes", "RoutesOnLane", tm => tm.Replace("<z>-10</z>", "<z>40</z>")));

            Assert.Equal(new Vector3(0f, 0f, 40f), Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform.position);
            Assert.Equal(0, Resolve<IInfractionService>().Count(InfractionId.Collision));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AWalkerStopsAtTheLastNodeUnlessItsRouteLoopsBackToTheFirst(bool loop)
        {
            var walker = Load(loop ? TMExerciseVariant("Routes", "RoutesLoop", tm => tm.Replace("<loop>false", "<loop>true")) : TMExercise("Routes"));
            var route = Resolve<FreeRouteRuntimeManager>()._freeRoutes["Walker"];

            // Waits until the route stops or the walker is back near the start (z below 1), which
            // the looping variant is expected to reach.
            RunUntil(() => !route.isPlaying || walker.position.z < 1f, 1000);
            Assert.Equal(loop, route.isPlaying);
            // Without loop the walker is expected to stop at the last node, z 6; with loop it is
            // back at about z 0 and still playing.
            Assert.Equal(loop ? 0f : 6f, walker.position.z, 0);
        }

        [Fact]
        public void ANodeInsertedOnALineTakesTheNextIdAndRemovingItGivesTheIdsBack()
        {
            Load(TMExercise("Routes"));
            var line = Line();
            // Edition status is switched on before the line's nodes are edited.
            line.editionStatus = true;

            // Inserting at z 10, between nodes 0 and 1, gives the new node index 1 and moves the
            // old node 1 to id 2; lineRendererPath is expected to hold two entries.
            line.insertNodeInPoint(new Vector3(-3f, 0f, 10f));
            Assert.Equal(new[] { 0, 1, 2 }, line.lineData.nodes.Select(n => n.id));
            Assert.Equal(new Vector3(-3f, 0f, 10f), line.lineData.nodes[1].transform.position);
            Assert.Equal("InsertedNode_1_fromRoute_1", line.lineData.nodes[1].name);
            Assert.Equal(2, line.lineData.lineRendererPath.Length);

            // Deleting the inserted node gives back ids 0 and 1 and the original node name.
            line.deleteNode(line.lineData.nodes[1]);
            Assert.Equal(new[] { 0, 1 }, line.lineData.nodes.Select(n => n.id));
            Assert.Equal("tmFreeRouteNode_1_fromRoute_1", line.lineData.nodes[1].name);
        }
    }
}
