/*
 * Exercises the Training Manager mode end to end, loading XML exercises and their Mojo scripts
 * into a Circuit scene. Helpers copy the Demo or Gates exercise with text edits and collect Unity
 * log messages. They can also load a traffic route on a test lane and run script text on the
 * scene's MojoManager VM. Tests then drive the car or inject scripts and check the results. These
 * include how the exercise state machine ends, goal values, trigger entries, navigation, traffic
 * routes, pallets and script errors. Messages() only captures logs sent after it is called, so
 * tests that check load-time messages call it before Load.
 */
using Func = System.Func<string, string>;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MojoSharp;
using MojoSharp.Compilator;
using MojoSharp.SmartObjects;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.TrainingManager;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Xunit;

namespace Tests
{
    public class TrainingManagerTests : EngineTest
    {
        /// <summary>
        /// Goal handle used to look up the Demo exercise's gate objective by its alias.
        /// </summary>
        private static readonly TMGoal Gate = new TMGoal { Alias = "tm_demo_goal_gate" };

        /// <summary>
        /// Scene service resolved by Load; it stays null until Load has run.
        /// </summary>
        private TrainingManagerSceneService _tm;

        private static string Exercise(string name)
        {
            return TMExercise(name);
        }

        /// <summary>
        /// A copy of the demo exercise under another name, its file changed by the edit and its
        /// gate script replaced when one is given.
        /// </summary>
        private static string DemoVariant(string name, Func edit, string gateScript = null)
        {
            // The edit receives the exercise file text and returns the new text. A given gate
            // script overwrites scripts/gate.mojo beside the copied exercise file.
            var exercise = TMExerciseVariant("Demo", name, edit);
            if (gateScript != null)
            {
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(exercise), "scripts", "gate.mojo"), gateScript);
            }
            return exercise;
        }

        private static List<string> Messages()
        {
            var messages = new List<string>();
            // The handler stays subscribed, so the list grows with every later log line from any
            // source.
            Application.logMessageReceived += (message, stack, type) => messages.Add(message);
            return messages;
        }

        private void Load(string exercise, string sessionTime = "90")
        {
            // SESSION_TIME is in the units the mode reads. The time-up case passes "1" so the
            // session ends on its own.
            Start(Mode.TrainingManager, "TMFilePath=" + exercise, "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=" + sessionTime);
            bool loaded = false;
            // The handler is attached after Start, so load completion must arrive in a later
            // frame. Twenty extra frames then let start-up scripts run.
            Resolve<IOrchestrator>().OnLoadComplete += () => loaded = true;
            RunUntil(() => loaded);
            _tm = Resolve<TrainingManagerSceneService>();
            Run(20);
        }

        /// <summary>
        /// Loads a Demo variant with a traffic route "Lane" of the given extra info along a lane of
        /// eleven points 5 m apart, from its first point to its last.
        /// </summary>
        private void LoadTrafficRoute(string name, string info)
        {
            var lane = new TSLaneInfo();
            // Eleven points at x=10 from z=0 to z=50. Route points use ids 0 and 10, so the route
            // spans the whole lane.
            lane.points = Enumerable.Range(0, 11).Select(i => new TSPoints { point = new Vector3(10, 0, 5 * i), distanceToNextPoint = 5 }).ToArray();
            new GameObject("Lanes").AddComponent<TSMainManager>().lanes = new[] { lane };
            var points = string.Concat(new[] { 0, 10 }.Select(i => "<RoutePoint direction=\"None\" laneId=\"0\" pointId=\"" + i + "\"><position><x>10</x><y>0</y><z>" + 5 * i + "</z></position></RoutePoint>"));
            // The traffic block is inserted right after </userVehicle>. The extra info text goes
            // just before the route's name, Lane.
            Load(DemoVariant(name, tm => tm.Replace("</userVehicle>", "</userVehicle><traffic><route><info><vehicleType><int>0</int></vehicleType><speed>50</speed>" + info + "<name>Lane</name></info><points>" + points + "</points></route></traffic>")));
        }

        private void Run(string script)
        {
            bool finished = false;
            // The callback sets finished when the VM completes the script, including when it stops
            // on an error, so RunUntil never waits on a half-run script.
            Object.FindObjectOfType<MojoManager>().VM.Run(new Compiler().Compile(script), () => finished = true);
            RunUntil(() => finished);
        }

        internal static void Drive(int frames)
        {
            // Starts the engine and engages first gear with the clutch pressed, then releases it
            // and holds full throttle for the given number of frames.
            Press("Ignition");
            Set("Clutch", 1f);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, frames);
        }

        [Theory]
        [InlineData("script", "1")]
        [InlineData("time", "0")]
        [InlineData("escape", "0")]
        [InlineData("session closing", "0")]
        public void TheDemoCarDrivesThroughItsGateAndTheExerciseEndsWithItsResultWhenItsScriptFinishesItTimeIsUpOrItIsLeft(string end, string achieved)
        {
            // Only the time-up case shortens the session to "1". The others keep "90" so that time
            // cannot end them first.
            Load(Exercise("Demo"), end == "time" ? "1" : "90");
            var messages = Messages();
            var exercise = Object.FindObjectsOfType<PlayMakerFSM>().Single(f => f.FsmName == "Exercise").Fsm;

            Assert.Equal(new Vector3(0, 1, 10), GameObject.Find("Gate").transform.position);
            Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("Start").transform.position);
            Assert.Equal(new Vector3(0, 0, -10), Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>().Position);
            Assert.Equal(0, _tm.GetObjective(Gate).CurrentValue);
            Assert.Equal("Exercise", exercise.ActiveState.Name);

            // The position of each action must match its name in the array below, because the
            // name's index picks the action. The time-up case does nothing and waits.
            System.Action[] ends = { () => Drive(1), () => { }, () => Press("Escape"), Resolve<SimClosingNetSessionSignal>().Fire };
            ends[System.Array.IndexOf(new[] { "script", "time", "escape", "session closing" }, end)]();
            RunUntil(() => exercise.ActiveState?.Name == "End");
            Assert.Equal("End", exercise.ActiveState?.Name);
            // Only the script-driven end, where the car reaches the gate, marks the single goal
            // achieved with "1". The same end alone plays the turn-right locution.
            Assert.Equal(achieved, Resolve<IContextService>().GetVariableValue<ExerciseResult>("ExerciseResults").Goals.Single().Achieved);
            Assert.Equal(end == "script", messages.Contains("[Locution] Turn right at the next junction"));
        }

        [Fact]
        public void TheDemosStartScriptShowsTheArrowToTheGateUntilAScriptStopsItOrTheCarReachesTheGate()
        {
            StartLoaded(Mode.TrainingManager, "TMFilePath=" + Exercise("Demo"), "SCENARIO=Circuit", "VEHICLE_TYPE=Car", "SESSION_TIME=90");
            RunUntil(() => Object.FindObjectOfType<TellaDor.HUD.HDES_IG_NavigationSystem>() != null);
            var navigation = Object.FindObjectOfType<TellaDor.HUD.HDES_IG_NavigationSystem>();
            var arrow = navigation.arrowSpriteRectTransform.gameObject;
            RunUntil(() => arrow.activeSelf);
            // The gate at z=10 and the start at z=-10 are 20 m apart, which is the distance shown.
            Assert.Equal("20 m", navigation.distanceText.text);
            Assert.True(navigation.distanceText.gameObject.activeSelf);

            var exercise = Resolve<TrainingManagerSceneService>().SmartExercise;
            // Scripts are added to the running exercise as methods and executed by name, so the
            // arrow can be stopped and restarted without reloading.
            exercise.AddMethod("Stop", new Compiler().Compile("Navigation.Stop();"));
            exercise.Execute("Stop");
            RunUntil(() => !arrow.activeSelf);
            Assert.False(navigation.distanceText.gameObject.activeSelf);

            exercise.AddMethod("Start", new Compiler().Compile("Navigation.Start(\"Gate\");"));
            exercise.Execute("Start");
            RunUntil(() => arrow.activeSelf);
            Drive(1);
            RunUntil(() => !arrow.activeSelf);
            // Reaching the gate hides the arrow while the car is still 2 to 5 m from the gate's
            // centre.
            Assert.InRange(Vector3.Distance(Resolve<IVehicleService>().MainVehicle.Model3D.transform.position, GameObject.Find("Gate").transform.position), 2f, 5f);
        }

        [Fact]
        public void EachTriggerRunsItsOwnScriptsOnceAPassOfTheCarAndItsCamera()
        {
            Load(Exercise("Gates"));
            var messages = Messages();

            Drive(1);
            RunUntil(() => messages.Contains("Second gate entered"), 800);
            // A further 100 frames show that no trigger fires again. The gate messages stay the
            // three expected, in order, and the goal counts two.
            Run(100);
            Assert.Equal(new[] { "First gate entered", "First gate left", "Second gate entered" }, messages.Where(m => m.Contains(" gate ")));
            Assert.Equal(2, _tm.GetObjective(new TMGoal { Alias = "tm_gates_goal" }).CurrentValue);
        }

        [Fact]
        public void ATriggerTurnedAboutYIsEnteredWhereItsTurnedBoxLiesNotWhereItWouldLieUnturned()
        {
            // Every trigger at (0,1,10) is moved to x=3 and turned 90° about Y, with size 1×3×8.
            // Unturned, it would cover only x 2.5 to 3.5. Turned, its 8 m length lies along x,
            // from about -1 to 7, so a car passing at x=0 is inside only if the rotation is
            // applied.
            Load(TMExerciseVariant("Gates", "Turned3", tm => System.Text.RegularExpressions.Regex.Replace(tm, @"<Position><x>0</x><y>1</y><z>10</z></Position>\s*<Angle>.*?</Angle>\s*<Size>.*?</Size>",
                "<Position><x>3</x><y>1</y><z>10</z></Position><Angle><x>0</x><y>90</y><z>0</z></Angle><Size><x>1</x><y>3</y><z>8</z></Size>")));
            var messages = Messages();

            Drive(1);
            RunUntil(() => messages.Contains("Second gate entered"), 800);
            Assert.Contains("First gate entered", messages);
        }

        [Fact]
        public void WithNoInitialSpawnPointTheCarGoesToTheDefaultOneTheSpawnPointStepRegisteredBefore()
        {
            // Collected before Load, because the fallback message is logged during loading.
            var messages = Messages();
            Load(DemoVariant("NoInitial", tm => tm.Replace("<InitialSpawnPoint>true", "<InitialSpawnPoint>false")));

            Assert.Contains("Initial spawn point not found. Spawning vehicle to default spawn point.", messages);
            // With InitialSpawnPoint false, the car still ends at (0,0,-10), the default point the
            // spawn-point step registered.
            Assert.Equal(new Vector3(0, 0, -10), Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>().Position);
        }

        [Fact]
        public void ACarOffTheRouteForThreeSecondsIsToldAndPutBackAtTheStart()
        {
            Load(Exercise("Demo"));
            var messages = Messages();
            var car = Resolve<IVehicleService>().MainVehicle.Dynamics.GetInteriorComponent<IVehicleTransform>();

            // An offset of 5 m stays within the route's tolerance, so after 200 frames the car is
            // untouched.
            car.Transform.position = new Vector3(5, 0, 0);
            Run(200);
            Assert.Equal(new Vector3(5, 0, 0), car.Position);

            car.Transform.position = new Vector3(50, 0, 0);
            // At 50 m off the route, the message comes first with the car still in place. The car
            // is moved back to the start at (0,0,-10) only afterwards.
            RunUntil(() => messages.Contains("[Message] You have left the route: back to the start"), 200);
            Assert.Equal(new Vector3(50, 0, 0), car.Position);
            RunUntil(() => car.Position == new Vector3(0, 0, -10), 200);
        }

        [Fact]
        public void AScriptCallsTheMachineBindingsThatActOnTheProgram()
        {
            Load(Exercise("Demo"));
            var messages = Messages();

            // Disabling the trigger leaves no findable Gate. Two increases and one decrease leave
            // the goal at 1 but record three goal times. Clamp(12, 0, 10) gives 10, and 50 percent
            // sets the intensity to 0.5.
            Run("Trigger.Enable(\"Gate\", false);\n" +
                "Objective.Increase(\"tm_demo_goal_gate\");\n" +
                "Objective.Increase(\"tm_demo_goal_gate\");\n" +
                "Objective.Decrease(\"tm_demo_goal_gate\");\n" +
                "Traffic.ChangeIntensityPct(50);\n" +
                "Locution.Play(\"tm_demo_title\", true);\n" +
                "Logger.ShowMessage(Operations.Concatenate(\"Clamped \", Operations.Clamp(12, 0, 10)));");

            Assert.False(GameObject.Find("Gate") != null);
            Assert.Equal(1, _tm.GetObjective(Gate).CurrentValue);
            Assert.Equal(3, _tm.GetObjective(Gate).GoalTimes.Count);
            Assert.Contains("[Message] Clamped 10", messages);
            Assert.Equal(0.5f, Resolve<ITrafficService>().TrafficIntensity);
            Assert.Contains("[Locution] tm_demo_title", messages);
        }

        [Fact]
        public void AScriptPlaysATrafficRouteWhoseCarIsRemovedAtTheRouteEnd()
        {
            LoadTrafficRoute("Traffic", "");
            var messages = Messages();

            Run("Traffic.StartTrafficRoute(\"Lane\");");
            RunUntil(() => Object.FindObjectOfType<Traffic.TrafficRouteFollower>() != null);
            var follower = Object.FindObjectOfType<Traffic.TrafficRouteFollower>();
            Assert.Equal("Lane", follower.routeName);
            // When the follower reaches the route end, it is first deactivated and then destroyed.
            // Unity's overloaded == then reports it as null.
            RunUntil(() => !follower.gameObject.activeSelf);
            Assert.True(follower == null);
            Assert.DoesNotContain(messages, m => m.Contains("Exception"));
        }

        [Fact]
        public void AStoppedTrafficRouteSpawnsNoMoreCars()
        {
            // Spawns one car at a time with the given frequency, so new spawns would follow if
            // stopping did not prevent them.
            LoadTrafficRoute("TrafficStop", "<amount>1</amount><frecuency>0.5</frecuency>");

            Run("Traffic.StartTrafficRoute(\"Lane\");");
            RunUntil(() => Object.FindObjectOfType<Traffic.TrafficRouteFollower>() != null);
            Run("Traffic.StopTrafficRoute(\"Lane\");");
            // The current follower is gone by the next frame and none is spawned again over 100
            // frames.
            for (int i = 0; i < 100; i++)
            {
                Run(1);
                Assert.True(Object.FindObjectOfType<Traffic.TrafficRouteFollower>() == null);
            }
        }

        [Fact]
        public void TheRoutesEndIsAnnouncedOnceWhileTheCarStaysNearIt()
        {
            var messages = Messages();
            // The turn becomes straight ahead, and one route point moves from (200,0,25) to
            // (0,0,10). The count taken right after loading must be nonzero and still the same 20
            // frames later.
            Load(DemoVariant("RouteEnd", tm => tm.Replace("direction=\"Right\"", "direction=\"None\"").Replace("<x>200</x><y>0</y><z>25</z>", "<x>0</x><y>0</y><z>10</z>")));
            var spoken = messages.Count(m => m == "[Locution] Continue straight ahead");

            Run(20);
            Assert.NotEqual(0, spoken);
            Assert.Equal(spoken, messages.Count(m => m == "[Locution] Continue straight ahead"));
        }

        [Fact]
        public void AnExerciseWithoutItsLocutionsFileStillStarts()
        {
            var exercise = DemoVariant("NoLocutions", tm => tm);
            // Only the locutions file is deleted. The exercise must log that it is missing and
            // still log its start.
            File.Delete(Path.Combine(Path.GetDirectoryName(exercise), "locutions", "NoLocutions_en.loc"));
            var messages = Messages();
            Load(exercise);

            Assert.Contains("Unable to find locutions file", messages);
            Assert.Contains("Exercise started", messages);
        }

        [Fact]
        public void ConditionsChooseTheirBranchAndUnknownCallsStopTheScript()
        {
            Load(Exercise("Demo"));
            var messages = Messages();

            Run("if (!Infractions.HasBeenCommitted(\"WrongGearShift\")) { Logger.Log(\"clean\"); } else { Logger.Log(\"wrong\"); }\n" +
                "if (false) { Logger.Log(\"never\"); } else if (true) { Logger.Log(\"second\"); }\n" +
                "Logger.Nothing();\n" +
                "Logger.Log(\"after\");");

            // Logger.Log output has no "[" prefix, unlike [Message] and [Locution] lines. The
            // unknown Logger.Nothing call logs an error and stops the script, so "after" never
            // appears.
            Assert.Equal(new[] { "clean", "second", "Script error: Unknown method Logger.Nothing" }, messages.FindAll(m => !m.StartsWith("[")));
        }

        [Fact]
        public void AScriptThatDoesNotParseIsReportedAndTheOthersStillRun()
        {
            var messages = Messages();
            // The gate script lacks its closing parenthesis and semicolon. The error names the
            // OnEnter script of Gate and its file, yet the exercise still starts.
            Load(DemoVariant("Broken", tm => tm, "Objective.Increase(\"tm_demo_goal_gate\""));

            Assert.Contains("TM exercise parsing error in script OnEnter of Gate.\nScript file name: gate.mojo", messages);
            Assert.Contains("Exercise started", messages);
            // A statement without its trailing semicolon also fails to compile and throws
            // Sprache's ParseException.
            Assert.Throws<Sprache.ParseException>(() => new Compiler().Compile("Logger.Log(\"x\")"));
        }

        [Fact]
        public void AScriptWaitsForTheContinueActionItNames()
        {
            Load(Exercise("Demo"));
            var messages = Messages();

            _tm.SmartExercise.AddMethod("Test", new Compiler().Compile("Input.WaitAction(\"Continue\");\nLogger.Log(\"Continued\");"));
            _tm.SmartExercise.Execute("Test");
            // After five frames the script is still blocked in WaitAction; only the Continue
            // action releases it.
            Run(5);
            Assert.DoesNotContain("Continued", messages);
            Press("Continue");
            RunUntil(() => messages.Contains("Continued"));
        }

        [Fact]
        public void APalletIsInsideATriggerWhenItStandsWithinIt()
        {
            // P1 is placed 1 m from the gate centre and P2 20 m away. The gate script logs "Gate"
            // so that its own entries can be filtered out of the check.
            var exercise = DemoVariant("PalletInGate", tm => tm.Replace("<Triggers>", "<Pallets>" +
                "<TMPallet><Name>P1</Name><Type>0</Type><Position><x>1</x><y>0</y><z>10</z></Position></TMPallet>" +
                "<TMPallet><Name>P2</Name><Type>0</Type><Position><x>20</x><y>0</y><z>10</z></Position></TMPallet></Pallets><Triggers>"), "Logger.Log(\"Gate\");");
            Load(exercise);
            var messages = Messages();

            _tm.SmartExercise.AddMethod("Test", new Compiler().Compile(
                "if (Pallet.IsInsideTrigger(\"Gate\", \"P1\")) { Logger.Log(\"P1 inside\"); }\n" +
                "if (Pallet.IsInsideTrigger(\"Gate\", \"P2\")) { Logger.Log(\"P2 inside\"); } else { Logger.Log(\"P2 outside\"); }"));
            _tm.SmartExercise.Execute("Test");
            RunUntil(() => messages.Contains("P2 outside"));
            Assert.Equal(new[] { "P1 inside", "P2 outside" }, messages.Where(m => m != "Gate"));
        }

        [Fact]
        public void ExercisePalletsOfEveryKindArePlacedAsSmartPalletsWhoseScriptsRunWhenTheForksLoadThem()
        {
            // Adds pallets Kind1 to Kind9 with types 1 to 9. With P1 of type 0, there are ten
            // pallets, one of each type.
            var kinds = string.Concat(Enumerable.Range(1, 9).Select(t => "<TMPallet><Name>Kind" + t + "</Name><Type>" + t + "</Type></TMPallet>"));
            var exercise = DemoVariant("Pallets", tm => tm.Replace("<Triggers>", "<Pallets><TMPallet><Name>P1</Name><Type>0</Type><Position><x>2</x><y>0</y><z>5</z></Position>" +
                "<Scripts><TMScript><FileName>pallet.mojo</FileName><MethodName>OnLoad</MethodName></TMScript></Scripts></TMPallet>" + kinds + "</Pallets><Triggers>"));
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(exercise), "scripts", "pallet.mojo"), "Logger.Log(\"Pallet loaded\");");
            var messages = Messages();
            // A Forklift vehicle is needed, because the test loads the pallet through the scene's
            // AGXLifter.
            StartLoaded(Mode.TrainingManager, "TMFilePath=" + exercise, "SCENARIO=Circuit", "VEHICLE_TYPE=Forklift", "SESSION_TIME=60");
            Run(5);

            Assert.Equal(10, Resolve<TrainingManagerSceneService>().SceneTMPallets.Count);
            var pallet = Resolve<TrainingManagerSceneService>().SceneTMPallets["P1"];
            Assert.Equal(new Vector3(2, 0, 5), pallet.transform.position);
            // The scene keys each pallet by name. Its parent object carries the Pallet tag.
            Assert.True(pallet.transform.parent.gameObject.HasTag(Tags.Pallet));
            // Calling PalletLoaded by hand stands in for the forks. It runs P1's OnLoad script,
            // which logs the expected line.
            Object.FindObjectOfType<AGXLifter>().PalletLoaded(pallet);
            RunUntil(() => messages.Contains("Pallet loaded"));
        }
    }
}
