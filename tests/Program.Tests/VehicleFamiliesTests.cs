/*
 * Loads each vehicle family in debug mode with a 90-second session and checks that its dashboard
 * widgets follow the vehicle's state. Load waits until a given dashboard component exists. The
 * tests then drive with Press and Set, or write failures and breakdowns to the data bus, and read
 * the widgets back. An image counts as lit by its alpha, and a bar gives one lit flag per segment.
 * A few tests count infractions or compare a gauge with a bus reading instead.
 */
using System.Linq;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.SimulatorModes;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;
using Xunit;

namespace Tests
{
    public class VehicleFamiliesTests : EngineTest
    {
        private T Load<T>(string vehicle, string scenario = "Circuit") where T : AbstractHComponentDescriptor
        {
            // The scenario parameter lets a test load the Quarry instead of the default Circuit.
            Start(Mode.Debug, "SCENARIO=" + scenario, "VEHICLE_TYPE=" + vehicle, "SESSION_TIME=90");
            // Frames run until a component of the requested type exists, and five more frames pass
            // before the test gets it.
            RunUntil(() => Object.FindObjectOfType<T>() != null);
            Run(5);
            return Object.FindObjectOfType<T>();
        }

        private static bool Lit(Image image)
        {
            // A lamp counts as lit when its colour is not fully transparent; whether its game
            // object is active is not checked.
            return image.color.a > 0f;
        }

        private static bool[] Lit(AbstractHComponentDescriptor.Bar bar)
        {
            // The result has one flag per segment in bar order, so three lit segments out of five
            // give true, true, true, false, false.
            return bar.BarComponents.Select(Lit).ToArray();
        }

        private static void StartInFirst()
        {
            Press("Ignition");
            // The clutch is held for three steps before the shift and released over three more, so
            // the shift into first is always made with the clutch down.
            Set("Clutch", 1f, 3);
            Press("GearUp");
            Set("Clutch", 0f, 3);
        }

        [Fact]
        public void TheTrucksGearReadoutAndOutlineFollowTheVehicleAndItsBrakeAssistantStaysGreenWithTheWayClear()
        {
            HDES_TP_Gear gear = Load<HDES_TP_Gear>("Truck");
            HDES_BrakeAssistant brakeAssistant = Object.FindObjectOfType<HDES_BrakeAssistant>();
            Image outline = Object.FindObjectOfType<HDES_TP_VehicleType>().TruckSprite.vehicleImage;
            // Before the engine starts and a gear is chosen, the gear readout is blank and the
            // truck outline is hidden.
            Assert.Equal("", gear.BigGears.Gear.text);
            Assert.False(outline.gameObject.activeSelf);

            StartInFirst();
            Assert.Equal(("1", "M"), (gear.BigGears.Gear.text, gear.Mode.text));
            Assert.Equal((true, "TP_Truck_icon"), (outline.gameObject.activeSelf, outline.sprite.name));
            Set("Throttle", 1f, 20);
            // After twenty steps at full throttle on the open circuit, the brake assistant must
            // still show its green colour.
            Assert.Equal(brakeAssistant.GreenColor, brakeAssistant.BrakeAssistant.color);
            Set("Clutch", 1f, 2);
            Press("GearUp");
            Assert.Equal("2", gear.BigGears.Gear.text);
        }

        [Fact]
        public void TheTrucksBrakeAssistantStaysGreenOnTheQuarrysFlatGround()
        {
            HDES_BrakeAssistant brakeAssistant = Load<HDES_BrakeAssistant>("Truck", "Quarry");

            StartInFirst();
            Set("Throttle", 1f, 120);

            Assert.Equal(brakeAssistant.GreenColor, brakeAssistant.BrakeAssistant.color);
        }

        [Fact]
        public void TheBussOutlineShowsItsDoorsAsTheyOpenAndClose()
        {
            HDES_TP_VehicleType panel = Load<HDES_TP_VehicleType>("Bus");
            // The bus's own door images come first and the outline's two door images follow, so
            // indices 0 and 2, and 1 and 3, should change together.
            Image[] doors = { panel.BusFrontDoor, panel.BusBackDoor, panel.TruckSprite.vehicleDoors[0], panel.TruckSprite.vehicleDoors[1] };
            Press("Ignition");
            Run(2);
            Assert.Equal((true, "TP_Bus_icon"), (panel.TruckSprite.vehicleImage.gameObject.activeSelf, panel.TruckSprite.vehicleImage.sprite.name));
            Assert.Equal(new[] { false, false, false, false }, doors.Select(Lit));

            Press("FrontDoor");
            Assert.Equal(new[] { true, false, true, false }, doors.Select(Lit));
            // The back doors open, and pressing the front door again closes it, which leaves only
            // the back door images lit.
            Press("BackDoors");
            Press("FrontDoor");
            Assert.Equal(new[] { false, true, false, true }, doors.Select(Lit));
        }

        [Fact]
        public void TheBikesGearTextShowsNeutralThenTheGearEngaged()
        {
            HDES_BP_BikeFailures failures = Load<HDES_BP_BikeFailures>("Bike");
            Press("Ignition");
            Run(2);
            Assert.Equal("N", failures.GearsText.text);
            // The neutral lamp is lit while the text reads N, and it goes dark once first gear is
            // engaged.
            Assert.True(Lit(failures.Neutral));

            Set("Clutch", 1f, 2);
            Press("GearUp");
            Assert.Equal("1", failures.GearsText.text);
            Assert.False(Lit(failures.Neutral));
        }

        [Fact]
        public void TheBikesTripCounterRollsWithTheDistanceRidden()
        {
            HDES_BP_Odometers odometers = Load<HDES_BP_Odometers>("Bike");
            IDataBusService bus = Resolve<IDataBusService>();
            StartInFirst();
            Set("Throttle", 1f, 150);

            float distance = bus.Read<float>(DataBusKey.DistanceTraveled);
            Assert.True(distance > 0f);
            // The unit slider moves 20 units for each unit of distance on the bus, so a distance
            // of 0.5 places it at y 10, checked to three decimals.
            Assert.Equal(20f * distance, odometers.DistanceTraveled.UnitSlider.anchoredPosition.y, 3);
        }

        [Fact]
        public void TheMiningTruckKeepsBlinkingItsCautionLampWhileTheTipperMoves()
        {
            HDES_DP_Failures failures = Load<HDES_DP_Failures>("MiningTruck");
            IDataBusService bus = Resolve<IDataBusService>();
            Press("Ignition");
            Run(150);
            bus.Write(DataBusKey.BatteryFailure, true);
            // A non-zero dump position stands for a moving tipper, and it is written together with
            // an active battery failure.
            bus.Write(DataBusKey.DumpPosition, 0.01f);
            Run(60);

            // The lamp is sampled once per frame for sixty frames; seeing both lit and dark frames
            // shows that it blinks rather than staying on or off.
            bool[] caution = Enumerable.Range(0, 60).Select(i => { Run(1); return Lit(failures.Caution); }).ToArray();
            Assert.Contains(true, caution);
            Assert.Contains(false, caution);
        }

        [Fact]
        public void TheMiningTrucksRetarderBarFollowsTheRetarderSteps()
        {
            HDES_DP_Indicators indicators = Load<HDES_DP_Indicators>("MiningTruck");
            Press("Ignition");
            Run(150);
            Assert.Equal(new[] { false, false, false, false, false }, Lit(indicators.Retarder));

            Press("Retarder");
            Press("Retarder");
            Press("Retarder");
            // Each of the three presses lights one more retarder segment.
            Assert.Equal(new[] { true, true, true, false, false }, Lit(indicators.Retarder));
            Assert.True(Lit(indicators.RetarderIcon));
        }

        [Fact]
        public void ThePickupsLampsFollowTheTransferBoxAndTheDifferentialLock()
        {
            HDES_PP_Indicators indicators = Load<HDES_PP_Indicators>("Pickup");
            Press("Ignition");
            Run(150);
            // With the engine running, the transfer box starts in two-wheel high, so only the 2H
            // lamp is lit.
            Assert.Equal((true, false, false), (Lit(indicators.Transfer2H), Lit(indicators.Transfer4H), Lit(indicators.Differential)));

            Press("Transfer");
            Press("DifferentialLock");
            // One press each switches to four-wheel high and locks the differential, and the front
            // left wheel lamp lights with them.
            Assert.Equal((false, true, true), (Lit(indicators.Transfer2H), Lit(indicators.Transfer4H), Lit(indicators.Differential)));
            Assert.True(Lit(indicators.WheelFL));
        }

        [Fact]
        public void ThePickupsDrivetrainLampsStayDarkWhenTheEngineStopsDuringTheTransferBlink()
        {
            HDES_PP_Indicators indicators = Load<HDES_PP_Indicators>("Pickup");
            Press("Ignition");
            Run(5);
            Press("Transfer");
            Run(10);
            // This press stops the engine ten frames after the transfer press, and after 250 more
            // frames the 4H and wheel lamps must be dark.
            Press("Ignition");
            Run(250);

            Assert.Equal((false, false, false), (Lit(indicators.Transfer4H), Lit(indicators.WheelFL), Lit(indicators.WheelBL)));
        }

        [Fact]
        public void ThePickupsBeltLampStaysDarkAfterARestartWhenTheBeltWasFastenedWithTheEngineRunning()
        {
            HDES_PP_Indicators indicators = Load<HDES_PP_Indicators>("Pickup");
            Press("Ignition");
            Run(5);
            Assert.True(Lit(indicators.Belt));

            Set("Belt", 1f, 3);
            // The two presses stop and restart the engine while the belt stays fastened.
            Press("Ignition");
            Press("Ignition");
            Run(5);
            Assert.False(Lit(indicators.Belt));
        }

        [Fact]
        public void ThePickupsTirePressureLampShowsATirePressureFailureOnTheBusWhenTheEngineStarts()
        {
            HDES_PP_Indicators indicators = Load<HDES_PP_Indicators>("Pickup");
            Resolve<IDataBusService>().Write(DataBusKey.TirePressureFailure, true);
            Run(2);
            // While the engine is off, the failure on the bus does not show; the lamp lights only
            // after the start.
            Assert.False(Lit(indicators.TirePressure));

            Press("Ignition");
            Run(5);
            Assert.True(Lit(indicators.TirePressure));
        }

        [Fact]
        public void TheBulldozersWorkLightLampsFollowItsWorkLights()
        {
            HDES_BDZP_Lights lights = Load<HDES_BDZP_Lights>("Bulldozer");
            Press("Ignition");
            Run(150);
            Assert.Equal((false, false), (Lit(lights.FrontLights), Lit(lights.BackLights)));

            Set("FrontWorkLight", 1f, 3);
            // Only the front work light is switched on, so only the front lamp lights.
            Assert.Equal((true, false), (Lit(lights.FrontLights), Lit(lights.BackLights)));
        }

        [Fact]
        public void TheLiftsParkingBrakeLampAndWaterGaugeFollowTheVehicle()
        {
            HDES_LSP_LightIndicators lamps = Load<HDES_LSP_LightIndicators>("Lift");
            HDES_LSP_WaterHeatAndFuel gauges = Object.FindObjectOfType<HDES_LSP_WaterHeatAndFuel>();
            Press("Ignition");
            Run(5);
            Assert.False(Lit(lamps.ParkingBreak));
            float cold = gauges.WaterTemperatureBar.fillAmount;

            // With the hand brake engaged the lamp lights, and after 300 steps at full throttle
            // the water bar's fill amount must be below its value just after the start.
            Press("HandBrake");
            Set("Throttle", 1f, 300);
            Assert.True(Lit(lamps.ParkingBreak));
            Assert.True(gauges.WaterTemperatureBar.fillAmount < cold);
        }

        [Fact]
        public void TheMachinesFailureLampsShowWithTheEngineOffOnlyAtTheKeysFirstPosition()
        {
            HDES_DP_Failures failures = Load<HDES_DP_Failures>("MiningTruck");
            IDataBusService bus = Resolve<IDataBusService>();
            bus.Write(DataBusKey.BatteryFailure, true);
            Run(2);
            Assert.False(Lit(failures.Battery));

            // At the key's first position the battery failure from the bus shows while the engine
            // failure lamp stays dark; the second press moves the key past that position, and the
            // battery lamp goes dark.
            Press("KeyOn");
            Run(150);
            Assert.True(Lit(failures.Battery));
            Assert.False(Lit(failures.EngineFailure));

            Press("KeyOn");
            Run(2);
            Assert.False(Lit(failures.Battery));
        }

        [Fact]
        public void TheWaterGaugeReadsOverheatedDuringAnOverheatingBreakdown()
        {
            HDES_DP_Indicators indicators = Load<HDES_DP_Indicators>("MiningTruck");
            IDataBusService bus = Resolve<IDataBusService>();
            Press("Ignition");
            Run(150);
            // In normal running the water bar lights three of its five segments.
            Assert.Equal(new[] { true, true, true, false, false }, Lit(indicators.WaterTemperatureBar));

            bus.Write(DataBusKey.Breakdown, new Breakdown(Id.Overheating, true));
            Assert.Equal(new[] { true, true, true, true, true }, Lit(indicators.WaterTemperatureBar));
            // A breakdown with another id leaves the overheated reading in place; only clearing
            // the Overheating breakdown brings back three segments.
            bus.Write(DataBusKey.Breakdown, new Breakdown(Id.NoFuel, true));
            Assert.Equal(new[] { true, true, true, true, true }, Lit(indicators.WaterTemperatureBar));
            bus.Write(DataBusKey.Breakdown, new Breakdown(Id.Overheating, false));
            Assert.Equal(new[] { true, true, true, false, false }, Lit(indicators.WaterTemperatureBar));
        }

        [Fact]
        public void TheDifferentialInfractionCountsOnceWhenLockedAbove50KilometresPerHour()
        {
            Load<HDES_PP_Indicators>("Pickup");
            IInfractionService infractions = Resolve<IInfractionService>();
            IDataBusService bus = Resolve<IDataBusService>();
            // Pressed before the start, the lock is already engaged while the pickup pulls away in
            // second gear; below 50 no infraction is counted.
            Press("DifferentialLock");
            StartInFirst();
            Set("Clutch", 1f, 2);
            Press("GearUp");
            Set("Clutch", 0f, 2);
            Set("Throttle", 1f, 150);
            Assert.True(bus.Read<float>(DataBusKey.Velocity) < 50f);
            Assert.Equal(0, infractions.Count(InfractionId.Differential));

            // The lock is released before the car passes 52, so reaching that speed unlocked
            // counts nothing; locking again above 52 must count exactly one within 50 frames.
            Press("DifferentialLock");
            RunUntil(() => bus.Read<float>(DataBusKey.Velocity) > 52f);
            Assert.Equal(0, infractions.Count(InfractionId.Differential));

            Press("DifferentialLock");
            Run(50);
            Assert.Equal(1, infractions.Count(InfractionId.Differential));
        }
    }
}
