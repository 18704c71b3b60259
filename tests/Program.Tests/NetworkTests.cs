/*
 * Engine-level tests of the networking layer. Most of them start the engine with Start, advance it
 * with Run or RunUntil, and then check four things: what came across the in-process server and
 * client connection, what a replay file yields, how messages round-trip through NetworkWriter and
 * NetworkReader, and how VehicleRigidbodySync divides state between server, owner and observers.
 * The body-sync tests skip engine start and build bare objects through Body instead. They flip
 * NetworkServer.active and NetworkClient.active by hand before each serialize or deserialize, so
 * that each call runs as the side the test means.
 */
using System;
using System.IO;
using System.Linq;
using Rewired;
using TellaDor;
using TellaDor.Graphics;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.Services.Statistics;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.Networking;
using Unity;
using Xunit;
using Zenject;

namespace Tests
{
    public class NetworkTests : EngineTest
    {
        [Fact]
        public void SimulationTakesTheExerciseFromTheServerOverTheLoopbackNetwork()
        {
            // The exercise is named only by these two parameters. The test later expects SCENARIO
            // in the context's original parameters and VEHICLE_TYPE in the network plugin's
            // params.
            Start(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");

            // Every assertion below needs startup to be over, so the test waits until the
            // statistic service reports ready.
            RunUntil(() => Resolve<IStatisticService>().IsServiceReady);

            var plugin = Resolve<IExerciseConfigurationPlugin>();
            var context = ProjectContext.Instance.Container.Resolve<IContextService>();
            Assert.IsType<NetExerciseConfigurationPlugin>(plugin);
            // With no template parameter passed, the configuration received is expected to use the
            // FREE_PRACTICE template.
            Assert.Equal("FREE_PRACTICE", plugin.ExerciseConfiguration.ExerciseTemplate.Id);
            Assert.Equal("Car", plugin.ExerciseParams["VEHICLE_TYPE"]);
            Assert.Equal("Circuit", context.OriginalExerciseParameteres["SCENARIO"]);
            // Server and client share one process. The server's first accepted connection must be
            // the very object the client scene uses as its ready connection.
            Assert.Same(NetworkServer.connections[0], ClientScene.readyConnection);
        }

        [Fact]
        public void ReplayLoadsTheExerciseRecordedAtTheHeadOfTheFile()
        {
            // ReplayFile builds a replay whose head records these two parameters and returns its
            // path. The telemetry CSV is read from the Data folder beside the test binaries.
            Start(Mode.Replay, "ReplayFilePath=" + ReplayFile("SCENARIO=Urban", "VEHICLE_TYPE=Car"),
                "TelemetryFilePath=" + Path.Combine(AppContext.BaseDirectory, "Data", "Telemetry.csv"));
            bool loadComplete = false;
            // The handler only sets a flag, which RunUntil then polls each frame.
            Resolve<IOrchestrator>().OnLoadComplete += () => loadComplete = true;

            RunUntil(() => loadComplete);

            Assert.Equal("Urban", ProjectContext.Instance.Container.Resolve<IContextService>().OriginalExerciseParameteres["SCENARIO"]);
            // Loading the Urban scenario is expected to load the Urban_Core scene as well.
            Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Urban_Core").isLoaded);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReplayFailsWithCode5WhenTheFileIsMissingOrEndsBeforeItsExercise(bool truncated)
        {
            // A path that does not exist gives the first case. The truncated case keeps only the
            // first 10 bytes of a valid replay, so the file ends before its recorded exercise.
            string path = "/no/such.replay";
            if (truncated)
            {
                path = ReplayFile("SCENARIO=Urban", "VEHICLE_TYPE=Car");
                File.WriteAllBytes(path, File.ReadAllBytes(path).Take(10).ToArray());
            }

            Start(Mode.Replay, "ReplayFilePath=" + path);

            // No frames are run, so the exit code must already be 5 when Start returns, in both
            // cases.
            Assert.Equal(5, EngineLoop.ExitCode);
        }
    
        [Fact]
        public void SceneNetworkObjectsAreSpawnedWithTheAuthorityBehavioursThatFitThem()
        {
            Start(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            // SceneObject flags each object as a scene network object. The components added before
            // startup decide which sync behaviours the object receives.
            var pedestrian = SceneObject("Pedestrian");
            pedestrian.AddComponent<CrossingEntityMovement>();
            var line = SceneObject("CircuitLine");
            var renderer = line.AddComponent<LineRenderer>();
            line.AddComponent<CircuitLineRendererDescriptor>().circuitLineRenderer = renderer;
            // 250 points along the x axis, from 0 to 249. The renderer must end up holding exactly
            // this array after the sync has run.
            var points = Enumerable.Range(0, 250).Select(i => new Vector3(i, 0, 0)).ToArray();
            renderer.positionCount = points.Length;
            renderer.SetPositions(points);

            RunUntil(() => Resolve<IStatisticService>().IsServiceReady);
            // Two frames past readiness give the spawn and the line sync time to finish.
            Run(2);

            // A pedestrian with crossing movement must get the crossing sync and nothing else:
            // neither the line points sync nor the attach-to-vehicle behaviour.
            Assert.NotNull(pedestrian.GetComponent<CrossingEntitySync>());
            Assert.Null(pedestrian.GetComponent<CircuitLinePointsSync>());
            Assert.Null(pedestrian.GetComponent<AttachToVehicleGraphicUnsync>());
            Assert.NotNull(line.GetComponent<CircuitLinePointsSync>());
            // Because both sides share the process, the line's netId resolves on the client scene
            // to the same GameObject.
            Assert.Same(line, ClientScene.FindLocalObject(line.GetComponent<NetworkIdentity>().netId));
            var rebuilt = new Vector3[renderer.positionCount];
            renderer.GetPositions(rebuilt);
            Assert.Equal(points, rebuilt);
        }

        [Fact]
        public void AnInstructorsPIEventPressesTheButtonOnTheNetControllerForOneUpdate()
        {
            Start(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            RunUntil(() => Resolve<IStatisticService>().IsServiceReady);
            var service = ProjectContext.Instance.Container.Resolve<INetworkMessageService>();
            var player = ReInput.players.GetPlayer(RewiredInputManager.PlayerName);
            // The message carries a Rewired action id, so the real id of the Ignition action is
            // looked up here.
            int ignition = ReInput.mapping.GetAction("Ignition").id;

            // The 999 message goes first. The ignition message sent after it must still take
            // effect.
            service.ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(999));
            service.ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(ignition));
            Run(1);
            // One frame after the messages, the button reads as held.
            Assert.True(player.GetButton(ignition));
            Run(2);

            // Two frames later it reads as released, so the press lasted a single update.
            Assert.False(player.GetButton(ignition));
            // The press still reached the vehicle, whose ignition state must now be Drive.
            Assert.Equal(VehicleDynamics.IgnitionState.Drive, ((VehicleDynamics.Vehicle)Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics).Status);
        }

        [Fact]
        public void SerializationRules()
        {
            // Two messages share one writer and are read back in order from one reader. Each
            // Deserialize must therefore consume exactly the bytes its Serialize wrote, or the
            // next read would be misaligned.
            var writer = new NetworkWriter();
            // The chunk has a negative position and null points. It must come back with position
            // -2 and an empty points array, not a null one, since Assert.Empty would fail on null.
            GeneratedNetworkCode._WriteLineChunk_CircuitLinePointsSync(writer, new CircuitLinePointsSync.LineChunk(-2, null));
            new InfractionNetMessage { Data = { infractionId = 70000, categoryId = 3, locution = "Speeding" } }.Serialize(writer);
            var reader = new NetworkReader(writer.ToArray());

            var chunk = GeneratedNetworkCode._ReadLineChunk_CircuitLinePointsSync(reader);
            Assert.Equal(-2, chunk.chunkPosition);
            Assert.Empty(chunk.points);
            var infraction = new InfractionNetMessage();
            infraction.Deserialize(reader);
            // 70000 comes back as 70000 - 65536 = 4464, so the id wraps as a 16-bit value. The
            // locution after it must still read back intact.
            Assert.Equal(70000 - 65536, infraction.Data.infractionId);
            Assert.Equal("Speeding", infraction.Data.locution);

            var surface = new NetworkWriter();
            // A surface status message carrying a 1000-entry float array is cut to its first 100
            // bytes. Reading it must throw IndexOutOfRangeException.
            new DefSurfInitialStatusMessage(1, 4, 1000, new float[1000]).Serialize(surface);
            var truncated = surface.ToArray().Take(100).ToArray();
            Assert.Throws<IndexOutOfRangeException>(() => new DefSurfInitialStatusMessage().Deserialize(new NetworkReader(truncated)));
        }

        [Fact]
        public void TheEnvironmentTravelsAsItsValuesAndEachModifierAsItsKindAndName()
        {
            // Every environment parameter is set, so each field of the configuration message has a
            // known value to compare.
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "WEATHER=RAINY", "WEATHER_INTENSITY=HIGH", "DAYTIME=NIGHT", "MODIFIERS=AQUAPLANING", "WIND_INTENSITY=LOW", "WIND_DIRECTION=EAST");
            var environment = Resolve<IEnvironmentService>();
            RunUntil(() => environment.IsServiceReady);
            var writer = new NetworkWriter();
            // Three message kinds are written back to back: the whole configuration, a weather
            // change to SNOW, then one modifier message per applied modifier.
            new EnvironmentConfigurationNetMessage(environment.EnvironmentConfig).Serialize(writer);
            new ChangeEnvironmentWeatherNetMessage(EnvironmentParams.TWeather.SNOW).Serialize(writer);
            foreach (var modifier in environment.EnvironmentConfig.ModifiersApplied)
            {
                new ChangeEnvironmentModifierNetMessage(modifier).Serialize(writer);
            }
            var reader = new NetworkReader(writer.ToArray());

            var configuration = new EnvironmentConfigurationNetMessage();
            configuration.Deserialize(reader);
            Assert.Equal((EnvironmentParams.TDaytime.NIGHT, EnvironmentParams.TWeather.RAINY, EnvironmentParams.TIntensity.HIGH, EnvironmentParams.TDirection.EAST, EnvironmentParams.TIntensity.LOW),
                (configuration.Daytime, configuration.Weather, configuration.Intensity, configuration.DirectionWind, configuration.IntensityWind));
            Assert.True(configuration.CurrentModifierEventsState[EnvironmentParams.TModifier.AQUAPLANING]);
            var weather = new ChangeEnvironmentWeatherNetMessage();
            weather.Deserialize(reader);
            Assert.Equal(EnvironmentParams.TWeather.SNOW, weather.modifierType);
            // Select is lazy, so nothing is read from the shared reader until ToArray runs. The
            // messages are then read in ModifiersApplied order, the same order they were written
            // in.
            var modifiers = environment.EnvironmentConfig.ModifiersApplied.Select(m =>
            {
                // Each message starts as Invalid with a null id. A null id concatenates as
                // nothing, which gives the "Invalid:" form expected below.
                var message = new ChangeEnvironmentModifierNetMessage(EnvironmentUtils.ModifierType.Invalid, null);
                message.Deserialize(reader);
                return message.type + ":" + message.id;
            });
            // Four applied modifiers are expected back: the AQUAPLANING event, the RAINY weather,
            // and two that return as Invalid with no name.
            Assert.Equal(new[] { "Event:AQUAPLANING", "Weather:RAINY", "Invalid:", "Invalid:" }, modifiers.ToArray());
        }

        [Fact]
        public void ARemoteClientTakesTheServersFullBodyStateAndSkipsAnEmptyDelta()
        {
            // The server copy has authority and the client copy has none.
            var server = Body("Server", true);
            server.GetComponent<Rigidbody>().mass = 1200;
            server.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
            server.transform.position = new Vector3(5, 0, 7);
            var client = Body("Client", false);
            var full = new NetworkWriter();
            var delta = new NetworkWriter();
            NetworkServer.active = true;
            server.OnSerialize(full, true);
            // Nothing has changed since the initial state, so a non-initial serialize must return
            // false to report no change.
            Assert.False(server.OnSerialize(delta, false));

            NetworkServer.active = false;
            NetworkClient.active = true;
            client.OnDeserialize(new NetworkReader(full.ToArray()), true);
            // The empty delta is fed to the client anyway. It must be skipped without disturbing
            // the full state read just before.
            client.OnDeserialize(new NetworkReader(delta.ToArray()), false);

            Assert.Equal(1200, client.rigidbody3D.mass);
            Assert.Equal(new Vector3(5, 0, 7), client.transform.position);
            // Mass and position are applied directly, while velocity lands in targetSyncVelocity
            // as the client's target.
            Assert.Equal(new Vector3(0, 0, 10), client.targetSyncVelocity);
        }

        [Fact]
        public void TheOwnerAndTheObserversReadTheServersFullStateAndItsShortStateAfterAClientSync()
        {
            // A frame gives the clock a time, so that the server's client sync time is not 0. The
            // 42 after each state stands for what follows the payload in the same message.
            Run(1);
            // Here the server copy has no authority and the owner does. The observer is a third
            // client without authority.
            var server = Body("Server", false);
            server.GetComponent<Rigidbody>().mass = 1200;
            var owner = Body("Owner", true);
            var observer = Body("Observer", false);
            var initial = new NetworkWriter();
            NetworkServer.active = true;
            // With the local client off, the server serializes as a server for remote clients
            // only.
            NetworkServer.localClientActive = NetworkClient.active = false;
            server.OnSerialize(initial, true);
            initial.Write(42);

            NetworkServer.active = false;
            NetworkClient.active = true;
            var ownerReader = new NetworkReader(initial.ToArray());
            owner.OnDeserialize(ownerReader, true);
            // The owner must consume exactly the server's full state, no more and no less.
            Assert.Equal(42, ownerReader.ReadInt32());
            observer.OnDeserialize(new NetworkReader(initial.ToArray()), true);
            // The owner moves itself, and then serializes as the authority.
            owner.transform.position = new Vector3(5, 0, 20);
            owner.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
            // The owner's state, the payload its SendTransform sends.
            var sync = new NetworkWriter();
            owner.OnSerialize(sync, true);

            NetworkClient.active = false;
            NetworkServer.active = true;
            server.OnDeserialize(new NetworkReader(sync.ToArray()), true);
            // Setting dirty bit 1 makes the non-initial serialize write a delta. The previous test
            // shows that a clean object reports no change instead.
            server.SetDirtyBit(1);
            var delta = new NetworkWriter();
            server.OnSerialize(delta, false);
            delta.Write(42);

            NetworkServer.active = false;
            NetworkClient.active = true;
            ownerReader = new NetworkReader(delta.ToArray());
            owner.OnDeserialize(ownerReader, false);
            // The owner must again leave the trailing value unread after reading the short delta.
            Assert.Equal(42, ownerReader.ReadInt32());
            observer.OnDeserialize(new NetworkReader(delta.ToArray()), false);
            // The observer keeps the mass from the server's initial state and takes the owner's
            // position and velocity, relayed through the server's delta.
            Assert.Equal(1200, observer.rigidbody3D.mass);
            Assert.Equal(new Vector3(5, 0, 20), observer.transform.position);
            Assert.Equal(new Vector3(0, 0, 10), observer.targetSyncVelocity);
        }

        [Fact]
        public void TheServersMoveCallbackTakesThePositionAndVelocityTheClientSent()
        {
            // One frame is run first for the same reason as in the test above: the clock must have
            // a time.
            Run(1);
            var client = Body("Client", true);
            client.GetComponent<Rigidbody>().mass = 1200;
            client.transform.position = new Vector3(3, 0, 4);
            client.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 8);
            // The client's state, the payload its SendTransform sends.
            var message = new NetworkWriter();
            // Only the client flag is on while the client, which holds authority, writes its
            // state.
            NetworkServer.active = NetworkServer.localClientActive = false;
            NetworkClient.active = true;
            client.OnSerialize(message, true);
            var server = Body("Server", false);
            Vector3 moved = Vector3.zero, velocity = Vector3.zero;
            // The callback records what it receives and returns true. The final assertion shows
            // the accepted position also becomes the server's targetSyncPosition.
            server.clientMoveCallback3D = (ref Vector3 p, ref Vector3 v, ref Quaternion r) => { moved = p; velocity = v; return true; };

            NetworkClient.active = false;
            NetworkServer.active = true;
            server.OnDeserialize(new NetworkReader(message.ToArray()), true);

            Assert.Equal(new Vector3(3, 0, 4), moved);
            Assert.Equal(new Vector3(0, 0, 8), velocity);
            Assert.Equal(new Vector3(3, 0, 4), server.targetSyncPosition);
        }

        /// <summary>
        /// Creates an empty object whose NetworkIdentity is flagged as a scene object, the marking
        /// the spawn test relies on.
        /// </summary>
        private static GameObject SceneObject(string name)
        {
            var go = new GameObject(name);
            go.AddComponent<NetworkIdentity>().sceneObject = true;
            return go;
        }

        /// <summary>
        /// Authority is set on the NetworkIdentity. The Rigidbody is added before the sync
        /// component, which the tests later reach through rigidbody3D.
        /// </summary>
        private static VehicleRigidbodySync Body(string name, bool authority)
        {
            var go = new GameObject(name);
            go.AddComponent<NetworkIdentity>().hasAuthority = authority;
            go.AddComponent<Rigidbody>();
            return go.AddComponent<VehicleRigidbodySync>();
        }
    }
}
