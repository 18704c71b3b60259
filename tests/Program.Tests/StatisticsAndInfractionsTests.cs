/*
 * Drives a car around the Circuit scenario in debug mode and checks which infractions and exercise
 * statistics the engine records. Each test starts through Load, which waits for the orchestrator's
 * load-complete event. It then feeds input with Press and Set, or writes straight to the data bus.
 * Results come from the infraction service, or from the context once EndExercise has disposed the
 * scene. The last tests build single detector components on bare game objects to check how
 * discrete and continuous infractions fire across frames.
 */
using System.Collections.Generic;
using System.Linq;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Orchestrator;
using TellaDor.Services.Statistics;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests
{
    public class StatisticsAndInfractionsTests : EngineTest
    {
        /// <summary>
        /// Load sets this and EndExercise reads it, so EndExercise only works after Load has run in
        /// the same test.
        /// </summary>
        private IContextService _context;

        private void Load(params string[] parameters)
        {
            // The caller's parameters come first and the circuit and car settings are appended, so
            // every test here uses the same scenario and vehicle; Load("WEATHER=ICY") starts with
            // WEATHER=ICY, SCENARIO=Circuit, VEHICLE_TYPE=Car.
            Start(Mode.Debug, parameters.Concat(new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car" }).ToArray());
            _context = Resolve<IContextService>();
            var orchestrator = Resolve<IOrchestrator>();
            bool loaded = false;
            // The handler is attached before RunUntil advances frames, so the flag can be set
            // inside the loop that waits for it.
            orchestrator.OnLoadComplete += () => loaded = true;
            RunUntil(() => loaded);
        }

        /// <summary>
        /// Starts the engine, shifts into first with the clutch down, drives off, shifts into second
        /// without the clutch and brakes hard.
        /// </summary>
        internal static void Drive()
        {
            Press("Ignition");
            Set("Clutch", 1f);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, 100);
            // This second shift is made without the clutch, and the first test expects it to be
            // reported as WrongGearShift; the full brake that follows is expected as
            // AggressiveDriving.
            Press("GearUp");
            Set("Throttle", 0f);
            Set("Brake", 1f, 10);
        }

        private Dictionary<string, string> EndExercise()
        {
            // Disposing the scene ends the exercise, and the statistics are read from the context
            // only after this step, so the tests expect them to be final by then.
            Scene.Dispose();
            Scene = null;
            return _context.CurrentExerciseStatistics;
        }

        [Fact]
        public void DrivingCountsTheWrongGearShiftAndTheHardBraking()
        {
            Load();
            var events = new List<InfractionEventData>();
            var infractions = Resolve<IInfractionService>();
            // Each infraction is appended in the order it fires, so the assertion below also
            // checks that the gear shift is reported before the braking.
            infractions.SubscribeAnyInfraction(events.Add);

            Drive();

            Assert.Equal(new[] { InfractionId.WrongGearShift, InfractionId.AggressiveDriving }, events.ConvertAll(e => e.Id));
            Assert.Equal(1, infractions.Count(InfractionId.WrongGearShift));
            // The two infractions fall in different categories, one in Efficiency and one in
            // Security.
            Assert.Equal(1, infractions.Count(Category.Efficiency));
            Assert.Equal(1, infractions.Count(Category.Security));
        }

        [Fact]
        public void ACollisionCountsOnceByTheTagOfWhatTheCarHit()
        {
            Load();
            var infractions = Resolve<IInfractionService>();
            Transform car = Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform;
            // A few idle frames first show that the car starts without any Security infraction.
            Run(5);
            Assert.Equal(0, infractions.Count(Category.Security));

            // The cone detector test also moves the car to z 58 and runs 60 frames, and there the
            // car hits the cone.
            car.position = new Vector3(0f, 0f, 58f);
            Run(60);
            Assert.Equal(1, infractions.Count(InfractionId.ConeCollision));

            // A fresh game object keeps Unity's default tag, so hitting this wall counts as a
            // plain Collision rather than a cone hit; both infractions are in Security, which
            // gives the total of 2.
            var wall = new GameObject("Wall");
            wall.transform.position = new Vector3(0f, 0f, -20f);
            wall.AddComponent<BoxCollider>();
            car.position = new Vector3(0f, 0f, -18f);
            Run(5);
            Assert.Equal(1, infractions.Count(InfractionId.Collision));
            Assert.Equal(2, infractions.Count(Category.Security));
        }

        [Fact]
        public void TheConeDetectorIsInfringingWhenItReportsAConeHit()
        {
            Load();
            // Creating the detector through the DiContainer injects its dependencies; Init runs
            // before the handler is attached, and the detector reports a hit only once the cone
            // carries the perception controller's cone tag.
            var cones = Resolve<DiContainer>().InstantiateComponent<ConeCollisionInfraction>(new GameObject("ConeCollision"));
            cones.Init();
            var infringing = new List<bool>();
            cones.OnInfraction += infraction => infringing.Add(infraction.IsInfringing());
            GameObject.Find("Cone").tag = Perception.VehiclePerceptionController.ConeTag;

            Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Model3D.transform.position = new Vector3(0f, 0f, 58f);
            Run(60);

            Assert.Equal(new[] { true }, infringing);
        }

        [Theory]
        [InlineData("WEATHER=RAINY,MODIFIERS=AQUAPLANING", InfractionId.BrakeOnAquaplaning, 1)]
        [InlineData("WEATHER=RAINY", InfractionId.BrakeOnAquaplaning, 0)]
        [InlineData("WEATHER=ICY", InfractionId.BrakeOnIcyTrack, 1)]
        [InlineData("WEATHER=SNOW", InfractionId.BrakeOnIcyTrack, 0)]
        public void BrakingHardAtSpeedCountsOnlyWhereTheRoadHoldsLess(string environment, InfractionId id, int expected)
        {
            // The comma-separated case data becomes separate start parameters, e.g.
            // "WEATHER=RAINY,MODIFIERS=AQUAPLANING" gives two of them.
            Load(environment.Split(','));
            var infractions = Resolve<IInfractionService>();
            Press("Ignition");
            Set("Clutch", 1f);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, 150);
            Set("Throttle", 0f);
            Set("Brake", 1f, 20);

            // Rain alone and snow both give 0, so this infraction needs the aquaplaning modifier
            // or icy weather, not just any wet or cold weather.
            Assert.Equal(expected, infractions.Count(id));
        }

        [Fact]
        public void TheExerciseEndWritesTheStatisticsOfTheDriveAsXml()
        {
            Load();
            Drive();

            var statistics = EndExercise();

            Assert.Equal("1", statistics["WRONG_GEARSHIFTS"]);
            // The same count appears as a string in the dictionary and as an element in
            // XmlStatistics.
            Assert.Contains("<WRONG_GEARSHIFTS>1</WRONG_GEARSHIFTS>", _context.XmlStatistics);
        }

        [Fact]
        public void TheProductStatisticsComeFirstAndTheVehicleAddsOnlyNewOnes()
        {
            Load();

            EndExercise();

            Assert.StartsWith("<GEARSHIFTS>0</GEARSHIFTS><CLUTCHES>0</CLUTCHES><GAS_TIME>0</GAS_TIME><CLUTCH_TIME>0</CLUTCH_TIME><BRAKE_TIME>0</BRAKE_TIME><WRONG_GEARSHIFTS>0</WRONG_GEARSHIFTS><GEAR_BACK_1_TIME>", _context.XmlStatistics);
            // Splitting on the opening tag and subtracting one counts how often the tag occurs, so
            // a vehicle that repeated GEARSHIFTS would give 2.
            Assert.Equal(1, _context.XmlStatistics.Split("<GEARSHIFTS>").Length - 1);
        }

        [Fact]
        public void CountersSkipAShiftToNeutralAndCountEachPressOnce()
        {
            Load();
            var bus = Resolve<IDataBusService>();
            // Shifts into neutral are not counted: the sequence 1, 0, 2, 0, 3 gives three shifts,
            // one each for gears 1, 2 and 3.
            foreach (var gear in new[] { 1, 0, 2, 0, 3 })
            {
                bus.Write(DataBusKey.Gear, gear);
            }
            // A press counts once while the pedal stays above zero: 0.5 starts a press, 1
            // continues it, 0 ends it and 0.8 starts a second, which gives 2.
            foreach (var clutch in new[] { 0.5f, 1f, 0f, 0.8f })
            {
                bus.Write(DataBusKey.ClutchPedal, clutch);
            }

            var statistics = EndExercise();

            Assert.Equal("3", statistics["GEARSHIFTS"]);
            Assert.Equal("2", statistics["CLUTCHES"]);
        }

        [Fact]
        public void TimersAddTheTimeAValueHoldsAndCloseAtTheEnd()
        {
            Load();
            Press("GearUp");
            Set("Throttle", 1f, 10);
            Set("Throttle", 0f, 4);
            Press("GearUp");
            // The brake is still held when EndExercise runs, so BRAKE_TIME only has a value
            // because open timers are closed at the end of the exercise.
            Set("Brake", 1f, 5);

            var statistics = EndExercise();

            // Parsing with the invariant culture keeps the check independent of the machine's
            // locale, and each value is compared to three decimals.
            Assert.Equal(0.2f, float.Parse(statistics["GAS_TIME"], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal(0.32f, float.Parse(statistics["GEAR_1_TIME"], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal(0.12f, float.Parse(statistics["GEAR_2_TIME"], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal(0.06f, float.Parse(statistics["BRAKE_TIME"], System.Globalization.CultureInfo.InvariantCulture), 3);
        }

        private static T Detector<T>() where T : InfractionFSM
        {
            var detector = new GameObject(typeof(T).Name).AddComponent<T>();
            // One engine step lets the new component go through Unity's start-up before the test
            // calls into it.
            EngineLoop.Step();
            return detector;
        }

        [Fact]
        public void ADiscreteInfractionFiresOnEachRequestAndClearsAfterAFrame()
        {
            Load();
            var detector = Detector<DiscreteInfraction>();
            int fired = 0;
            detector.OnInfraction += d => fired++;

            // This request comes before Init and is not counted; after Init the false request
            // fires nothing and each of the two true requests fires once.
            detector.SetInfraction(true);
            detector.Init();
            detector.SetInfraction(false);
            detector.SetInfraction(true);
            detector.SetInfraction(true);

            Assert.Equal(2, fired);
            Assert.True(detector.IsInfringing());
            // The infringing state lasts only until the next engine step.
            EngineLoop.Step();
            Assert.False(detector.IsInfringing());
        }

        [Fact]
        public void AContinuousInfractionFiresOnceItHasHeldForATenthOfASecond()
        {
            Load();
            var detector = Detector<ContinuousInfraction>();
            int fired = 0;
            detector.OnInfraction += d => fired++;
            detector.Init();

            detector.SetInfraction(true);
            // Three frames are too short a hold, and the release resets it, so nothing fires.
            Run(3);
            detector.SetInfraction(false);
            Run(10);
            Assert.Equal(0, fired);

            detector.SetInfraction(true);
            Run(20);
            Assert.Equal(1, fired);
            detector.SetInfraction(false);
            Run(10);
            // After a release, holding again for ten frames fires a second time, so each new hold
            // is counted on its own.
            detector.SetInfraction(true);
            Run(10);
            Assert.Equal(2, fired);
        }
    }
}
