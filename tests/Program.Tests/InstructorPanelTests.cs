/*
 * Checks the instructor screen that F2 opens over a simulation. Choices go in as toggle clicks, as
 * PI events the network client sends to the server, or as errors the client sends. Each test then
 * reads the simulator's services and, through On, which toggles are on, to see that the two agree.
 * Traffic, environment, spawn points, breathalyzer and traffic events such as crossings, jams and
 * emergency vehicles are covered, as are the gear, speed and hand-brake readouts while the engine
 * runs.
 */
using System.Linq;
using TellaDor;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.PlayMaker.Actions;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.Network.Messages;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using VehicleDynamics;
using Xunit;
using Zenject;

namespace Tests
{
    public class InstructorPanelTests : EngineTest
    {
        [Fact]
        public void TheInstructorsTrafficChoiceReachesTheSimulatorAndThePanelFollowsIt()
        {
            // TRAFFIC_INTENSITY 0.33 opens with only TrafficLow on and no traffic car active.
            StartInstructorScreen("TRAFFIC_INTENSITY=0.33");
            Assert.Equal(new[] { "TrafficLow" }, On("Traffic"));
            var cars = Resolve<ITrafficService>().TrafficSpawner.TrafficCars;
            Assert.DoesNotContain(cars, car => car.gameObject.activeSelf);

            // Clicking TrafficHigh sets the service intensity to 1 and records the exercise
            // parameter as "1.00", with two decimals, after which cars are activated.
            EventSystem.current.Click("TrafficHigh");
            RunUntil(() => Resolve<ITrafficService>().TrafficIntensity == 1f);
            Assert.Equal("1.00", ProjectContext.Instance.Container.Resolve<IContextService>().ModifiedExerciseParameteres["TRAFFIC_INTENSITY"]);
            RunUntil(() => cars.Any(car => car.gameObject.activeSelf));

            // Setting the intensity on the service directly, to 0.66, moves the panel to
            // TrafficModerate, so the panel follows the service and not only its own clicks.
            Resolve<ITrafficService>().TrafficIntensity = 0.66f;
            Assert.Equal(new[] { "TrafficModerate" }, On("Traffic"));

            // After a second F2, the in-game screen and the instructor screen are both still
            // present.
            PressKey(KeyCode.F2);
            Assert.NotNull(GameObject.Find("InGameScreen"));
            Assert.NotNull(GameObject.Find("InstructorScreen"));
        }

        /// <summary>
        /// An intensity of 0.66 matches the Moderate toggle, while 0.5 matches no level and the
        /// panel shows TrafficNone.
        /// </summary>
        [Theory]
        [InlineData("0.66", "TrafficModerate")]
        [InlineData("0.5", "TrafficNone")]
        public void ThePanelStartsFromTheExercisesIntensity(string intensity, string toggle)
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=" + intensity);

            Assert.Equal(new[] { toggle }, On("Traffic"));
        }

        [Fact]
        public void ALockedIntensityRefusesTheChoiceAndThePanelFallsBackToNone()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0.33");
            ((TrafficService)Resolve<ITrafficService>()).TrafficIntensityLocked = true;

            // With the intensity locked, the click is refused: the parameter stays "0.33" and the
            // panel falls back to TrafficNone rather than TrafficLow.
            EventSystem.current.Click("TrafficModerate");
            Run(5);

            Assert.Equal("0.33", ProjectContext.Instance.Container.Resolve<IContextService>().ModifiedExerciseParameteres["TRAFFIC_INTENSITY"]);
            Assert.Equal(new[] { "TrafficNone" }, On("Traffic"));
        }

        /// <summary>
        /// The simulator tells the instructor's stations each environment it takes.
        /// </summary>
        [Fact]
        public void TheEnvironmentChoicesChangeTheSimulatorsSkyAndThePanelShowsThem()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0.00");
            EnvironmentConfigurationNetMessage told = null;
            // A client handler keeps the last environment message, so it can be compared with the
            // service's configuration after the clicks.
            ProjectContext.Instance.Container.Resolve<INetworkMessageService>().RegisterClientMessageHandler<EnvironmentConfigurationNetMessage>(
                NetMessageType.ENVIRONMENT_CONFIGURATION, message => told = (EnvironmentConfigurationNetMessage)message);

            // Each choice gets three frames before the next click.
            foreach (string choice in new[] { "WeatherSnow", "IntensityHigh", "DaytimeNight" })
            {
                EventSystem.current.Click(choice);
                Run(3);
            }

            var environment = Resolve<IEnvironmentService>().EnvironmentConfig;
            Assert.Equal((EnvironmentParams.TWeather.SNOW, EnvironmentParams.TIntensity.HIGH, EnvironmentParams.TDaytime.NIGHT),
                (environment.CurrentWeather, environment.CurrentIntensity, environment.CurrentDaytime));
            Assert.Equal((told.Weather, told.Intensity, told.Daytime), (environment.CurrentWeather, environment.CurrentIntensity, environment.CurrentDaytime));
            // The first four toggles that are on must be, in this order, traffic, weather, daytime
            // and intensity.
            Assert.Equal(new[] { "TrafficNone", "WeatherSnow", "DaytimeNight", "IntensityHigh" }, On().Take(4));
        }

        [Fact]
        public void TheObstacleDistanceFollowsTheSimulatorFromTheDifficultOne()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0.00");
            Assert.Contains("Difficult", On());

            // The server sends a spawn distance of 100 to the first connection, and the panel
            // shows Easy in place of Difficult.
            ProjectContext.Instance.Container.Resolve<INetworkMessageService>().ServerSendMessageToClient(NetworkServer.connections[0],
                NetMessageType.PI_SPAWNDISTANCE, new CrossingSpawnDistanceNetMessage(100f));

            Assert.Contains("Easy", On());
            Assert.DoesNotContain("Difficult", On());
        }

        /// <summary>
        /// The car at the start of Urban's first lane, standing: the easy distance is three times
        /// 16 m ahead, the immediate one 16 m less a fifth, that is 20 m on the lane's points 10 m
        /// apart.
        /// </summary>
        [Fact]
        public void TheTrafficEventsTakePlaceAtTheChosenDistanceAndTheRestoreClearsThem()
        {
            StartUrbanInstructorScreen();

            EventSystem.current.Click("Easy");
            Run(2);
            // Only the three distance toggles are compared, so other toggles that are on are
            // ignored.
            Assert.Equal(new[] { "Easy" }, On().Intersect(new[] { "Easy", "Difficult", "Immediate" }));
            EventSystem.current.Click("Pedestrian");
            Run(2);
            GameObject pedestrian = GameObject.Find("CrossingPedestrian");
            // The pedestrian appears 48 m ahead on the right (x > 0), facing −x, so it crosses
            // toward the left.
            Assert.Equal(48f, pedestrian.transform.position.z, 1);
            Assert.True(pedestrian.transform.position.x > 0);
            Assert.Equal(-1f, pedestrian.transform.forward.x, 3);

            // ObstacleDistance + 2 is sent as a PI event, and the panel then shows Immediate as
            // the chosen distance.
            Pi(RewiredActions.ObstacleDistance + 2);
            Assert.Equal(new[] { "Immediate" }, On().Intersect(new[] { "Easy", "Difficult", "Immediate" }));
            EventSystem.current.Click("Accident");
            Run(2);
            GameObject crash = GameObject.Find("Crash");
            // The accident sits at the immediate distance, 20 m ahead on the lane centre.
            Assert.Equal(new Vector3(0, 0, 20), crash.transform.position);

            EventSystem.current.Click("Restore");
            Run(2);
            Assert.False(pedestrian.activeInHierarchy || crash.activeInHierarchy);
            // After Restore both entities are inactive, and of all traffic event kinds only the
            // Restore toggle is on.
            Assert.Equal(new[] { "Restore" }, On().Intersect(System.Enum.GetNames(typeof(TrafficEventAction.Kind))));
        }

        /// <summary>
        /// The overtaking car ahead at four fifths of the lane's 50 km/h, the jam's four cars ahead
        /// at 10 km/h at most, the ambulance 50 m behind (the distance the panel starts from).
        /// </summary>
        [Fact]
        public void TheTrafficEventsVehiclesDriveOnTheCarsLane()
        {
            StartUrbanInstructorScreen();
            var traffic = (TrafficService)Resolve<ITrafficService>();

            Pi(RewiredActions.Of(TrafficEventAction.Kind.TrafficJam));
            Run(20);
            // The active traffic cars after 20 frames are the jam: four cars, all jammed, capped
            // at 10 km/h, on lane x 0 and more than 20 m ahead.
            var jam = traffic.TrafficSpawner.TrafficCars.Where(car => car.gameObject.activeSelf).Cast<JALTALORTrafficAI>().ToList();
            Assert.Equal(4, jam.Count);
            Assert.All(jam, car => Assert.True(car.jammed && car.MaxCarSpeed == 10f && car.transform.position.x == 0 && car.transform.position.z > 20));

            Pi(RewiredActions.Of(TrafficEventAction.Kind.Overtaking));
            Run(2);
            var overtaking = GameObject.Find("SpawnedEntitiesContainer").GetComponentsInChildren<TSTrafficAI>().Single();
            // The overtaking car spawns on the lane at x 0 with speed 40, which is four fifths of
            // 50.
            Assert.Equal((0f, 40f), (overtaking.transform.position.x, overtaking.CarSpeed));

            Pi(RewiredActions.Of(TrafficEventAction.Kind.EmergencyVehicle));
            RunUntil(() => GameObject.Find("AmbulanceRoot(Clone)") != null);
            Transform ambulance = GameObject.Find("AmbulanceRoot(Clone)").transform;
            // The ambulance is placed 50 m behind the car, at z −50.
            Assert.Equal(new Vector3(0, 0, -50), ambulance.position);
        }

        /// <summary>
        /// On the circuit the car is 50 m from the lane: the simulator refuses the crossing.
        /// </summary>
        [Fact]
        public void ACrossingAwayFromTheLanesIsRefused()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0");
            NetError? error = null;
            // The network error handler keeps the last error so the refusal can be checked.
            ProjectContext.Instance.Container.Resolve<INetworkMessageService>().onNetError += e => error = e;

            Pi(RewiredActions.Of(TrafficEventAction.Kind.Dog));

            // The dog crossing is refused with TRAFFIC_ENTITIES, and no dog is spawned.
            Assert.Equal(NetError.TRAFFIC_ENTITIES, error);
            Assert.Null(GameObject.Find("CrossingDog"));
        }

        [Fact]
        public void OnlyTheChoicesTheProductAndScenarioOfferAreShown()
        {
            // Only SUNNY and CLOUDY are configured as the product's weathers.
            Config = new[] { "Product_Weathers=SUNNY,CLOUDY" };
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            var configuration = ProjectContext.Instance.Container.Resolve<IConfiguration>();
            // The product and scenario flags are changed after loading but before F2 opens the
            // panel, and the asserted toggles reflect them: Pedestrian is present, while Train and
            // NoneBreathalyzer are absent.
            configuration.ProductModel.ProductEnableEntitiesCrossing = true;
            configuration.ProductModel.ProductHasTirednessLevel = false;
            configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.First(v => v.Value == "Circuit").HasCrossingEntities = "1";
            PressKey(KeyCode.F2);

            Assert.NotNull(GameObject.Find("Pedestrian"));
            Assert.Null(GameObject.Find("Train"));
            Assert.Null(GameObject.Find("NoneBreathalyzer"));
            Assert.NotNull(GameObject.Find("WeatherCloudy"));
            Assert.Null(GameObject.Find("WeatherRainy"));
            Assert.Null(GameObject.Find("IntensityLow"));
        }

        [Fact]
        public void TheInstructorsSpawnPointMovesTheCarThereAndARejectedSpawnRestoresThePreviousChoice()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0.00");

            // SpawnPoint2 moves the car to z 50.
            EventSystem.current.Click("SpawnPoint2");
            Run(2);
            Assert.Equal(new Vector3(0, 0, 50), ((VehicleInstance)Resolve<IVehicleService>().MainVehicle).transform.position);
            EventSystem.current.Click("SpawnPoint1");
            Run(2);
            Assert.Equal(new[] { "SpawnPoint1" }, On("Spawn"));

            // A SPAWN error from the client makes the panel fall back from SpawnPoint1 to
            // SpawnPoint2, the spawn the car last moved to.
            ProjectContext.Instance.Container.Resolve<INetworkMessageService>().ClientSendErrorMessage(NetError.SPAWN);
            Assert.Equal(new[] { "SpawnPoint2" }, On("Spawn"));
        }

        [Fact]
        public void TheInstructorsBreathalyzerLevelReachesTheDriversCamera()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0.00");

            EventSystem.current.Click("HighBreathalyzer");
            Run(3);

            // The High breathalyzer choice reaches the main logic camera and stays selected on the
            // panel.
            Assert.Equal(BreathalyzerLevel.HIGH, ((LogicCamera)Resolve<IAWSCameraService>().MainLogicCamera).BreathalyzerLevel);
            Assert.Contains("HighBreathalyzer", On());
        }

        [Fact]
        public void TheInstructorPanelShowsTheGearSpeedAndHandBrakeOnlyWhileTheEngineRuns()
        {
            StartInstructorScreen("TRAFFIC_INTENSITY=0.33");
            HDES_IG_InstructorPanel panel = GameObject.Find("InstructorScreen").GetComponentInChildren<HDES_IG_InstructorPanel>();
            // Before the engine runs, the gear and speed texts are empty and no hand-brake icon
            // shows.
            Assert.Equal((string.Empty, string.Empty, false), (panel.littleGear.Gear.text, panel.velocity.ValueText.text, panel.handBrake.gameObject.activeSelf));

            TrainingManagerTests.Drive(60);

            // After the drive, the small gear shows 1 and the main gear shows N with no short-gear
            // arrow. The speed is a positive whole number with no leading zero, inside mspace
            // tags.
            Assert.Equal(("1", "N", false), (panel.littleGear.Gear.text, panel.gears.Gear.text, panel.littleGear.ShortGearArrow.gameObject.activeSelf));
            Assert.Matches("^<mspace=0.47em>[1-9][0-9]*</mspace>$", panel.velocity.ValueText.text);

            Press("HandBrake");
            // After HandBrake is pressed, the rendered UI contains the hand-brake image.
            Assert.Contains("(image HandBrake)", UIRenderer.Render());
        }

        [Fact]
        public void TheInstructorPanelOpenedWhileTheEngineRunsShowsTheGearAndSpeed()
        {
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60");
            Press("Ignition");
            PressKey(KeyCode.F2);
            HDES_IG_InstructorPanel panel = GameObject.Find("InstructorScreen").GetComponentInChildren<HDES_IG_InstructorPanel>();

            // Opened after ignition, the panel shows N and a speed of 0 at once, rather than empty
            // texts.
            Assert.Equal(("N", "<mspace=0.47em>0</mspace>"), (panel.gears.Gear.text, panel.velocity.ValueText.text));
        }

        [Fact]
        public void TheCarStartsAtTheExercisesSpawnPoint()
        {
            // SPAWN_POINT=2 places the car at z 50 and preselects SpawnPoint2.
            StartInstructorScreen("SPAWN_POINT=2");

            Assert.Equal(new Vector3(0, 0, 50), ((VehicleInstance)Resolve<IVehicleService>().MainVehicle).transform.position);
            Assert.Equal(new[] { "SpawnPoint2" }, On("Spawn"));
        }

        /// <summary>
        /// Starts a loaded Circuit simulation with a car, a 60-second session and the given
        /// parameter. It then runs two frames, presses F2 and asserts that the instructor screen
        /// exists.
        /// </summary>
        private void StartInstructorScreen(string parameter)
        {
            StartLoaded(Mode.Simulation, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=60", parameter);
            Run(2);
            PressKey(KeyCode.F2);
            Assert.NotNull(GameObject.Find("InstructorScreen"));
        }

        /// <summary>
        /// Works like StartInstructorScreen, but on Urban, with crossing entities enabled in the
        /// configuration and no traffic, and it does not check that the screen exists.
        /// </summary>
        private void StartUrbanInstructorScreen()
        {
            Config = new[] { "ProductEnableEntitiesCrossing=true" };
            StartLoaded(Mode.Simulation, "SCENARIO=Urban", "VEHICLE_TYPE=Car", "SESSION_TIME=60", "TRAFFIC_INTENSITY=0");
            Run(2);
            PressKey(KeyCode.F2);
        }

        /// <summary>
        /// Sends a PI event with the given action id from the client to the server, then runs two
        /// frames.
        /// </summary>
        private static void Pi(int action)
        {
            ProjectContext.Instance.Container.Resolve<INetworkMessageService>().ClientSendMessageToServer(NetMessageType.PI_EVENT, new PIEventNetMessage(action));
            Run(2);
        }

        /// <summary>
        /// Holds the key down for one frame, then releases it for one frame.
        /// </summary>
        private static void PressKey(KeyCode key)
        {
            Input.SetKey(key, true);
            Run(1);
            Input.SetKey(key, false);
            Run(1);
        }

        /// <summary>
        /// Returns the names of the toggles that are on and whose names start with kind. The
        /// default empty prefix matches every toggle.
        /// </summary>
        private static string[] On(string kind = "")
        {
            return Object.FindObjectsOfType<Toggle>().Where(t => t.isOn && t.name.StartsWith(kind)).Select(t => t.name).ToArray();
        }
    }
}
