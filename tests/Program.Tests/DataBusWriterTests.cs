/*
 * Checks that driving inputs reach the data bus and that statistics are counted from them when the
 * exercise ends. It also checks how the bus's writers and subscriptions behave. Load starts the
 * circuit car, steps until the orchestrator raises OnLoadComplete, and then keeps the bus and
 * context services. Car resolves the main vehicle's dynamics on every use.
 */
using System.Collections.Generic;
using TellaDor;
using TellaDor.Bridge;
using TellaDor.Done;
using TellaDor.Services;
using TellaDor.Services.Bus;
using TellaDor.Services.Orchestrator;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Xunit;

namespace Tests
{
    public class DataBusWriterTests : EngineTest
    {
        private IDataBusService _bus;
        private IContextService _context;

        private void Load()
        {
            Start(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            bool loaded = false;
            // The handler is attached before stepping so the event cannot be missed.
            Resolve<IOrchestrator>().OnLoadComplete += () => loaded = true;
            RunUntil(() => loaded);
            _bus = Resolve<IDataBusService>();
            _context = Resolve<IContextService>();
        }

        private Vehicle Car => (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;

        [Fact]
        public void TheBusFollowsTheDriveAndTheStatisticsFollowTheBus()
        {
            Load();
            Press("Ignition");
            Set("Clutch", 1f, 5);
            Press("GearUp");
            Set("Clutch", 0f);
            Set("Throttle", 1f, 50);
            Set("DippedBeam", 1f, 2);

            Assert.Equal(1, _bus.Read<int>(DataBusKey.Gear));
            Assert.Equal(1f, _bus.Read<float>(DataBusKey.GasPedal));
            Assert.Equal(0f, _bus.Read<float>(DataBusKey.ClutchPedal));
            // The bus velocity is in km/h and may trail the vehicle's live speed by up to 0.5, but
            // never exceed it.
            Assert.InRange(_bus.Read<float>(DataBusKey.Velocity), Car.SpeedInKilometersPerHour() - 0.5f, Car.SpeedInKilometersPerHour());
            Assert.True(_bus.Read<float>(DataBusKey.Velocity) > 5f);
            Assert.Equal((int)IgnitionState.Drive, _bus.Read<int>(DataBusKey.IgnitionKey));
            Assert.True(_bus.Read<bool>(DataBusKey.BeamLights));
            Assert.False(_bus.Read<bool>(DataBusKey.FullBeamLights));

            Set("Throttle", 0f);
            Set("Brake", 1f, 10);
            // Disposing the scene ends the exercise, after which the statistics are read.
            Scene.Dispose();
            Scene = null;

            var statistics = _context.CurrentExerciseStatistics;
            // One clutched gear change counts as one gearshift and one clutch. The gas and brake
            // times are stored as text and parsed with the invariant culture, e.g. 1.04 and 0.16.
            Assert.Equal("1", statistics["GEARSHIFTS"]);
            Assert.Equal("1", statistics["CLUTCHES"]);
            Assert.Equal(1.04f, float.Parse(statistics["GAS_TIME"], System.Globalization.CultureInfo.InvariantCulture), 3);
            Assert.Equal(0.16f, float.Parse(statistics["BRAKE_TIME"], System.Globalization.CultureInfo.InvariantCulture), 3);
        }
        [Fact]
        public void AWriterExistsOnlyForAPartTheVehicleHas()
        {
            Load();
            var vehicles = Resolve<IVehicleService>();

            // A writer is created only when the vehicle has the part: the car has an engine but no
            // excavator, cargo, doors or extended lights, and PassengersWriter gives null for a
            // null argument.
            Assert.NotNull(ComponentWriter<IEngine, EngineWriter>.Create(_bus, Car));
            Assert.Null(ComponentWriter<IExcavator, ExcavatorWriter>.Create(_bus, Car));
            Assert.Null(ComponentWriter<ICargo, CargoWriter>.CreateWithFirstFound(_bus, vehicles));
            Assert.Null(DoorsWriter.Create(_bus, vehicles));
            Assert.Null(ExtendedLightsWriter.Create(_bus, vehicles, Resolve<IVehicleLightsController>()));
            Assert.Null(PassengersWriter.Create(_bus, null));
        }

        [Fact]
        public void WriteSubscribersHearEveryWriteAndChangeSubscribersOnlyANewValue()
        {
            Load();
            var key = new DataBusKey("Test");
            int writes = 0, changes = 0;
            _bus.SubscribeOnWriteValue(key, o => writes++);
            _bus.SubscribeOnChangeValue(key, o => changes++);

            // Of the writes 1, 1, 2, 2, 1, all five reach write subscribers. Only the first 1, the
            // 2 and the final 1 count as changes, so changes ends at 3.
            foreach (var value in new[] { 1, 1, 2, 2, 1 })
            {
                _bus.Write(key, value);
            }

            Assert.Equal(5, writes);
            Assert.Equal(3, changes);
        }

        [Fact]
        public void TheBeltAndTheBreakdownsReachTheBusAsTheyHappen()
        {
            Load();
            var breakdowns = new List<Breakdown>();
            _bus.SubscribeOnWriteValue(DataBusKey.Breakdown, o => breakdowns.Add((Breakdown)o.Value));

            Set("Belt", 1f);
            Assert.True(_bus.Read<bool>(DataBusKey.Belt));
            Set("Belt", 0f);
            Assert.False(_bus.Read<bool>(DataBusKey.Belt));

            // With almost no fuel, the running engine breaks down within 20 steps of full
            // throttle.
            Car.fuel = 0.0001f;
            Press("Ignition");
            Set("Throttle", 1f, 20);

            // Exactly one NoFuel breakdown is written, the engine is reported stopped, and the
            // fill rate drops to 0.
            Assert.Single(breakdowns);
            Assert.Equal(Id.NoFuel, breakdowns[0].Id);
            Assert.True(breakdowns[0].IsBrokenDown);
            Assert.False(_bus.Read<bool>(DataBusKey.EngineRunning));
            Assert.Equal(0f, _bus.Read<float>(DataBusKey.FillRate));
        }

        /// <summary>
        /// Each blinker blinks on its own coroutine: switching one off leaves the other blinking.
        /// </summary>
        [Fact]
        public void ABlinkerBlinksUntilItsOwnSwitchIsReleased()
        {
            Load();
            var lights = Car.GetComponentInChildren<VehicleLightsDescriptor>();
            Press("Ignition");
            Set("LeftBlinker", 1f);
            Set("RightBlinker", 1f);
            Set("LeftBlinker", 0f);

            var right = new HashSet<bool>();
            for (int i = 0; i < 60; i++)
            {
                // EngineLoop.Step is called directly, so each sample sees exactly one step.
                EngineLoop.Step();
                right.Add(lights.RightBlinkerLights[0].enabled);
                Assert.False(lights.LeftBlinkerLights[0].enabled);
            }

            // Seeing both states shows the right blinker still blinks; the left one never lights
            // and reads false on the bus.
            Assert.Equal(2, right.Count);
            Assert.True(_bus.Read<bool>(DataBusKey.RightBlinkerLights));
            Assert.False(_bus.Read<bool>(DataBusKey.LeftBlinkerLights));
        }
    }
}
