/*
 * These tests start the program either as the instructor's station or as a simulator, then step
 * frames until named UI objects appear or a network message arrives. In station tests,
 * HostSessionAndStartStation first starts a SimulatorFileServer in this process, serving a
 * temporary folder of replays made by ReplayFile, and points the station's Config at its port. In
 * simulator tests, the program listens on a Network_Port, and a plain NetworkClient, the program's
 * own loopback service or a separate dotnet process acts as the station. _folder and _station are
 * set by the helpers, and Dispose kills a still-running station process before the base class
 * disposes the scene.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.HttpServices;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.RemoteFile;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;
using Zenject;

namespace Tests
{
    /// <summary>
    /// The instructor's station on its own start, with a simulator's session hosted on this
    /// machine (on loopback ports no other test uses).
    /// </summary>
    public class InstructorSessionsTests : EngineTest
    {
        /// <summary>
        /// Binding to port 0 lets the system choose an unused loopback port. Stopping the listener
        /// frees that port so the server or program started next can bind it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The replay folder of the last HostSessionAndStartStation call, so a test can add files
        /// while the server is running.
        /// </summary>
        private string _folder;

        /// <summary>
        /// A simulator's file server with a Circuit and a truck replay in its folder, and the
        /// station started to ask it.
        /// </summary>
        private SimulatorFileServer HostSessionAndStartStation(int networkPort = 7777, string addresses = "127.0.0.1")
        {
            int port = FreePort();
            // The port is part of the folder name, so hosts on different ports keep separate
            // replay folders.
            string folder = _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Replays" + port)).FullName;
            // The file names without ".replay" become the replay ids the tests look for: rows such
            // as LoadCircuit and SceneTruck, and the ids returned by GetReplays.
            File.Copy(ReplayFile("SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60"), Path.Combine(folder, "Circuit.replay"), true);
            File.Copy(ReplayFile("SCENARIO=Urban", "VEHICLE_TYPE=Truck", "SESSION_TIME=60"), Path.Combine(folder, "Truck.replay"), true);
            // The serial number is the suffix of every row object the station shows (JoinST-0001,
            // StateST-0001, and so on). The status is the name of SimulatorStatus.Simulation,
            // which the list test expects to appear as "In simulation". networkPort is the port
            // the station joins when Join is clicked.
            var session = new SimulatorNetSession { SerialNumber = "ST-0001", Address = "127.0.0.1", Port = networkPort, Status = SimulatorStatus.Simulation.ToString() };
            session.Student.Name = "ana";
            var server = new SimulatorFileServer(folder, session);
            // The server must be running before the station starts, so that the station's first
            // query finds it.
            Assert.True(server.Start("127.0.0.1", port));
            // Assigning Config replaces any earlier values. FileServer_Port sends the station's
            // queries to this server, and Simulator_Addresses is the list of addresses it asks.
            Config = new[] { "FileServer_Port=" + port, "Simulator_Addresses=" + addresses };
            MenuMode = Mode.Instructor;
            StartMenu();
            return server;
        }

        /// <summary>
        /// GameObject.Find gives null when no active object has the name, so reading a missing
        /// label throws and fails the test.
        /// </summary>
        private static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

        /// <summary>
        /// An address that cannot be asked (here with a port of its own) is skipped.
        /// </summary>
        [Fact]
        public void TheStationListsTheHostedSessionAndASessionThatEndsLeavesTheList()
        {
            // The first address has a port of its own, so it is not asked on the server's
            // FileServer_Port. The row can therefore come only from the plain loopback entry.
            using (var server = HostSessionAndStartStation(addresses: "127.0.0.1:8931,127.0.0.1"))
            {
                Assert.True(ProjectContext.Instance.Container.Resolve<ISimulatorModes>().IsInstructorMode());
                RunUntil(() => GameObject.Find("JoinST-0001") != null);
                Assert.Equal("ST-0001", Text("SerialNumberST-0001"));
                Assert.Equal("ana", Text("StudentST-0001"));
                Assert.Equal("In simulation", Text("StateST-0001"));
                Assert.True(GameObject.Find("JoinST-0001").GetComponent<Button>().interactable);

                // Disposing the server stops its answers, and RunUntil waits up to its default of
                // 500 frames for the station to drop the row.
                server.Dispose();
                RunUntil(() => GameObject.Find("JoinST-0001") == null);
            }
        }

        [Fact]
        public void AReplayOfTheSimulatorIsDownloadedAndOpened()
        {
            using (HostSessionAndStartStation())
            {
                RunUntil(() => GameObject.Find("ReplaysST-0001") != null);
                Run(1);
                EventSystem.current.Click("ReplaysST-0001");
                // The scene and vehicle labels come from the parameters ReplayFile wrote at the
                // head of each replay.
                RunUntil(() => GameObject.Find("LoadCircuit") != null);
                Assert.Equal("Circuit", Text("SceneCircuit"));
                Assert.Equal("Car", Text("VehicleCircuit"));
                // Comparing tuples checks the Truck replay's scenario and vehicle in one
                // assertion.
                Assert.Equal(("Urban", "Truck"), (Text("SceneTruck"), Text("VehicleTruck")));

                Run(1);
                EventSystem.current.Click("LoadCircuit");
                RunUntil(() => GameObject.Find("LogicCamera PI") != null);
                var context = ProjectContext.Instance.Container.Resolve<IContextService>();
                // The download is saved under its own file name in DownloadsFolder, and its path
                // is put in the context variable ReplayFilePath, which the opened exercise reads.
                Assert.Equal(Path.Combine(RemoteFileService.DownloadsFolder, "Circuit.replay"), context.GetVariableValue<string>("ReplayFilePath"));
                Assert.True(File.Exists(context.GetVariableValue<string>("ReplayFilePath")));
                // The exercise parameters of the opened replay are those written at its head.
                Assert.Equal("Circuit", context.ModifiedExerciseParameteres["SCENARIO"]);
            }
        }

        [Fact]
        public void AnUnreadableReplayIsLeftOutOfTheListAndTheServerGoesOnAnswering()
        {
            using (HostSessionAndStartStation())
            {
                // An empty file is written after the server has started, so the server meets it on
                // its next listing. Assert.Equal on the sequence also checks the order Circuit,
                // Truck.
                File.WriteAllBytes(Path.Combine(_folder, "Broken.replay"), new byte[0]);
                var remote = ProjectContext.Instance.Container.Resolve<IRemoteFileService>();

                Assert.Equal(new[] { "Circuit", "Truck" }, remote.GetReplays("127.0.0.1").Select(r => r.SessionId));
                // FindSessions is asked after the bad listing, which shows the server still
                // answers.
                Assert.Equal("ST-0001", remote.FindSessions().Single().SerialNumber);
            }
        }

        [Fact]
        public void ADownloadFromAnAddressWithNoServerSavesNothing()
        {
            // No server is started, so nothing is expected to listen on this free port.
            Config = new[] { "FileServer_Port=" + FreePort() };
            MenuMode = Mode.Instructor;
            StartMenu();
            // Any earlier download is removed first, so the File.Exists check reflects this call
            // alone. File.Delete raises no error when the file is absent.
            File.Delete(Path.Combine(RemoteFileService.DownloadsFolder, "Missing.replay"));

            var paths = ProjectContext.Instance.Container.Resolve<IRemoteFileService>().DownloadRemoteReplay("127.0.0.1", "Missing");

            // A failed download gives an empty ReplayPath rather than null.
            Assert.Equal(string.Empty, paths.ReplayPath);
            Assert.False(File.Exists(Path.Combine(RemoteFileService.DownloadsFolder, "Missing.replay")));
            Assert.Empty(ProjectContext.Instance.Container.Resolve<IRemoteFileService>().FindSessions());
        }

        [Fact]
        public void AStationThatJoinsTheSessionOverTheNetworkSendsPIEventsTheSimulatorApplies()
        {
            int port = FreePort();
            Config = new[] { "Network_Port=" + port };
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var car = (VehicleDynamics.Vehicle)Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics;

            // Pointing the network service at the simulator's own port makes the program's
            // loopback service join its own server, which JoinedRemoteServer confirms.
            Resolve<INetworkService>().SetSimulationAddress("127.0.0.1", port);
            Assert.True(ProjectContext.Instance.Container.Resolve<LoopbackNetworkMessageService>().JoinedRemoteServer);
            // The Ignition action id, sent as a PI event, is applied as if the student had pressed
            // ignition, so the engine starts within 100 frames.
            Resolve<INetworkMessageService>().ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(Rewired.ReInput.mapping.GetAction("Ignition").id));
            RunUntil(() => car.IsWorking(), 100);
        }

        [Fact]
        public void AStationThatAsksAfterAnEnvironmentChangeIsGivenTheEnvironmentInForce()
        {
            int port = FreePort();
            Config = new[] { "Network_Port=" + port };
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60", "WEATHER=CLOUDY", "DAYTIME=DAWN");
            // The weather is changed through a PI event before any station asks, so the exercise's
            // parameters and the environment in force differ.
            Resolve<INetworkMessageService>().ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(RewiredActions.Of(EnvironmentParams.TWeather.ICY)));
            RunUntil(() => Resolve<IEnvironmentService>().EnvironmentConfig.CurrentWeather == EnvironmentParams.TWeather.ICY);

            Dictionary<string, string> told = null;
            // A bare NetworkClient plays a second station. Its handler is registered before
            // connecting, so the answer to CONFIGURATION, which is sent with no body, is not
            // missed.
            var station = new NetworkClient();
            station.RegisterHandler((short)NetMessageType.EXERCISE_PARAMETERS, message => told = message.ReadMessage<ExerciseParametersNetMessage>().ExerciseParameters);
            Assert.True(station.Connect("127.0.0.1", port));
            station.Send((short)NetMessageType.CONFIGURATION, null);
            RunUntil(() => told != null);
            station.Disconnect();
            // The answer carries the weather in force, ICY, while the daytime stays DAWN as
            // started.
            Assert.Equal(("DAWN", "ICY", "NONE"), (told["DAYTIME"], told["WEATHER"], told["WEATHER_INTENSITY"]));
            // The context's original parameters keep CLOUDY, so telling a station the change does
            // not rewrite them.
            Assert.Equal("CLOUDY", Resolve<IContextService>().OriginalExerciseParameteres["WEATHER"]);
        }

        /// <summary>
        /// A simulator's file server tells its session on its menu until the exercise's network
        /// objects are spawned.
        /// </summary>
        [Fact]
        public void ASimulatorIsListedNotInSimulationWithItsJoinButtonOffUntilItsExerciseIsSpawned()
        {
            Config = new[] { "FileServer_Port=" + FreePort() };
            Start(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            // Right after Start, the exercise is not yet spawned, so the row shows "Not in
            // simulation" with its join button off.
            Assert.Equal(("Not in simulation", false), SessionRow());

            RunUntil(() => GameObject.Find("InGameScreen") != null);
            Assert.Equal(("In simulation", true), SessionRow());
        }

        private (string, bool) SessionRow()
        {
            // A fresh row is built from the prefab resource through the scene's container and
            // filled with the session the program's own file server reports. Single throws unless
            // there is exactly one session. The frame that follows lets the row update its texts.
            var row = Resolve<DiContainer>().InstantiatePrefabResource("SessionButton").GetComponent<TellaDor.HUD.HFsmPISessionButton>();
            row.ApplyData(ProjectContext.Instance.Container.Resolve<IRemoteFileService>().FindSessions().Single());
            Run(1);
            return (row.stateText.text, row.conectButton.interactable);
        }

        /// <summary>
        /// The station serves the session it lists (the exercise of its context, the PI events
        /// and spawns it takes), joins it and opens the exercise on its instructor screen, with
        /// the exercise's environment, the bus's passengers, the failures and spawn points, and
        /// takes what the simulator tells.
        /// </summary>
        [Fact]
        public void AStationThatJoinsABusSessionOpensItsExerciseOnTheInstructorScreenWhoseTogglesSendTheirPIEvents()
        {
            int port = FreePort();
            // The same port is both the session's Port in the server's answer and the port the
            // loopback service listens on, so clicking Join connects the station to this process.
            using (HostSessionAndStartStation(port))
            {
                var network = ProjectContext.Instance.Container.Resolve<LoopbackNetworkMessageService>();
                // The exercise validated into the context is the one the station serves: a bus in
                // snow at night.
                ProjectContext.Instance.Container.Resolve<IContextService>().ValidateParameters(new Dictionary<string, string> { { "SCENARIO", "Circuit" }, { "VEHICLE_TYPE", "Bus" }, { "SESSION_TIME", "60" }, { "WEATHER", "SNOW" }, { "DAYTIME", "NIGHT" } });
                Assert.True(network.Listen("127.0.0.1", port));
                int received = -1;
                // received holds the action id of the last PI event the server took, and stays -1
                // until one arrives.
                network.RegisterServerMessageHandler(NetMessageType.PI_EVENT, message => received = message.ReadMessage<PIEventNetMessage>().actionId);
                RunUntil(() => GameObject.Find("JoinST-0001") != null);
                Run(1);
                EventSystem.current.Click("JoinST-0001");

                RunUntil(() => GameObject.Find("StopRequestCommon") != null);
                // On lists the names of the toggles that are on, sorted, so the expected array is
                // in alphabetical order.
                Assert.Equal(new[] { "DaytimeNight", "Difficult", "IntensityLow", "WeatherSnow" }, On());
                Assert.Null(GameObject.Find("Pedestrian"));
                Run(1);
                EventSystem.current.Click("StopRequestCommon");
                // Clicking the toggle sends its action id, and the toggle stays on until the
                // server answers.
                RunUntil(() => received == Rewired.ReInput.mapping.GetAction("StopRequestCommon").id);
                Assert.Contains("StopRequestCommon", On());
                // A PI_BUS_STOP message carrying the Common passenger type is what turns the
                // request toggle off.
                network.ServerSendMessageToOthers(NetMessageType.PI_BUS_STOP, new IntNetMessage((int)TellaDor.Services.Passengers.PassengerType.Common));
                RunUntil(() => !On().Contains("StopRequestCommon"));

                var writer = new NetworkWriter();
                // The environment message is built from six shorts (daytime, weather, intensity,
                // then three zeros) and read back by its own Deserialize, so its fields hold
                // exactly these values.
                foreach (int value in new[] { (int)EnvironmentParams.TDaytime.DAWN, (int)EnvironmentParams.TWeather.RAINY, (int)EnvironmentParams.TIntensity.HIGH, 0, 0, 0 })
                {
                    writer.Write((short)value);
                }
                var told = new EnvironmentConfigurationNetMessage();
                told.Deserialize(new NetworkReader(writer.ToArray()));
                network.ServerSendMessageToOthers(NetMessageType.ENVIRONMENT_CONFIGURATION, told);
                // SequenceEqual compares in order, which the sorting in On makes stable.
                RunUntil(() => On().SequenceEqual(new[] { "DaytimeDawn", "Difficult", "IntensityHigh", "WeatherRainy" }));

                Assert.NotNull(GameObject.Find("CameraFree"));
                EventSystem.current.Click("BreakdownEngineFailure");
                // The breakdown toggle sends the action id that RewiredActions gives for
                // EngineFailure.
                RunUntil(() => received == RewiredActions.Of(VehicleDynamics.Breakdown.Id.EngineFailure));
                // The spawn position starts at Vector3.one, so the wait below ends only when a
                // message with (0, 0, 50) arrives after the SpawnPoint2 click.
                Vector3 spawn = Vector3.one;
                network.RegisterServerMessageHandler(NetMessageType.PI_SPAWN_POSITION, message => spawn = message.ReadMessage<PISpawnPositionNetMessage>().position);
                EventSystem.current.Click("SpawnPoint2");
                RunUntil(() => spawn == new Vector3(0, 0, 50));
            }
        }

        /// <summary>
        /// The simulator here hosts its session; a station of its own process (the host's start)
        /// joins it, tracking the named objects, and the lines it prints are gathered.
        /// </summary>
        private ConcurrentQueue<string> HostSessionAndJoinFromAStation(string vehicle, params string[] tracked)
        {
            int fileServerPort = FreePort();
            // Fresh ports for the network and the file server keep this host apart from other
            // tests. The third value is passed through to the simulator's configuration.
            Config = new[] { "Network_Port=" + FreePort(), "FileServer_Port=" + fileServerPort, "EnableAlgoryx=true" };
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=" + vehicle, "SESSION_TIME=60");
            // The station is a separate dotnet process running Host.dll in Instructor mode. It is
            // pointed at the same file server port, so it lists this simulator's session, and the
            // click, frame and track arguments are passed as given.
            var arguments = new List<string> { Path.Combine(System.AppContext.BaseDirectory, "Host.dll"), "Instructor", "--config", "FileServer_Port=" + fileServerPort, "--click", "5", "JoinST-0001", "--frames", "400" };
            tracked.ToList().ForEach(name => arguments.AddRange(new[] { "--track", name }));
            // Standard output is redirected so the station's printed lines can be read as they
            // come.
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = System.AppContext.BaseDirectory };
            arguments.ForEach(info.ArgumentList.Add);
            // The output handler runs on a thread other than the test's, so the lines go into a
            // concurrent queue.
            var printed = new ConcurrentQueue<string>();
            _station = Process.Start(info);
            // The handler is attached before BeginOutputReadLine so no line is missed. The null
            // Data that marks the end of the stream is stored as an empty string.
            _station.OutputDataReceived += (sender, line) => printed.Enqueue(line.Data ?? string.Empty);
            _station.BeginOutputReadLine();
            return printed;
        }

        /// <summary>
        /// The station process of the last host call, killed in Dispose if it is still running so
        /// it does not outlive the test.
        /// </summary>
        private Process _station;

        public override void Dispose()
        {
            if (_station != null && !_station.HasExited)
            {
                _station.Kill();
            }
            base.Dispose();
        }

        [Fact]
        public void AJoinedStationPrintsTheStudentsVehicleAtThePositionsTheSimulatorDrivesItThrough()
        {
            var printed = HostSessionAndJoinFromAStation("Car", "Car(Clone)");
            var car = Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform;
            // Ignition, then clutch in, first gear, clutch out and full throttle, so the simulated
            // car moves while the station watches.
            Press("Ignition");
            Set("Clutch", 1f);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f);
            var driven = new HashSet<string>();
            RunUntil(() =>
            {
                // Every frame, the car's position is recorded in the same "name at position" form
                // the station prints, using Vector3's ToString.
                driven.Add("Car(Clone) at " + car.position);
                return printed.Count(l => l.StartsWith("Car(Clone) at")) > 5;
            }, 1000);

            // Each printed position must equal, as text, one the car actually passed through on
            // this side.
            Assert.All(printed.Where(l => l.StartsWith("Car(Clone) at")), position => Assert.Contains(position, driven));
        }

        /// <summary>
        /// Behind the licence that refuses, the test moves the arm as AGX would.
        /// </summary>
        [Fact]
        public void TheBackhoeLoadersArmFollowsOnAJoinedStation()
        {
            var printed = HostSessionAndJoinFromAStation("BackhoeLoader", "ExcavatorStickCylinderPiston");
            var stick = Object.FindObjectOfType<TellaDor.BackhoeLoaderDescriptor>().ExcavatorStickCylinder.piston;
            // The piston's local position is set directly, and the station must print it exactly
            // in Vector3's one-decimal form.
            stick.localPosition = new Vector3(0f, 1.5f, 2f);
            RunUntil(() => printed.Contains("ExcavatorStickCylinderPiston at (0.0, 1.5, 2.0)"), 1000);

            stick.localPosition = new Vector3(0f, 2f, 3f);
            // The second move waits only 100 frames, because by then the station has joined and is
            // already printing.
            RunUntil(() => printed.Contains("ExcavatorStickCylinderPiston at (0.0, 2.0, 3.0)"), 100);
        }

        private static string[] On()
        {
            // FindObjectsOfType returns only active toggles. Sorting by name makes the result
            // independent of the order the objects are found in.
            return Object.FindObjectsOfType<Toggle>().Where(t => t.isOn).Select(t => t.name).OrderBy(n => n).ToArray();
        }
    }
}
