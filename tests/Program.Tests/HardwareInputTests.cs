/*
 * Drives the engine through cockpit signals and checks what reaches the vehicles, the input
 * service, the data bus and the sound engine. Each test starts a Debug session on a scenario and
 * vehicle, with product settings in Config where needed, and waits for the load through
 * StartLoaded. It then sets signals through Cockpit, which writes a value into BabelInput and
 * steps the engine loop. A signal keeps its value until it is set again, so a button is pulsed by
 * setting 1 and then 0. The last tests bypass BabelInput and feed the Rewired custom controller,
 * the false-event and on-screen controllers, or a decorated cockpit directly.
 */
using Rewired;
using TellaDor;
using TellaDor.Services;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Xunit;

namespace Tests
{
    public class HardwareInputTests : EngineTest
    {
        /// <summary>
        /// Rewired action id for an action name, as the input service reads buttons and axes by id
        /// rather than by name.
        /// </summary>
        private static int Id(string action) => ReInput.mapping.GetAction(action).id;

        /// <summary>
        /// Writes one cockpit signal and steps the given number of frames so that the value can
        /// travel to the vehicle. The value stays in BabelInput after the frames are run.
        /// </summary>
        private static void Cockpit(BabelSignal signal, float value, int frames = 1)
        {
            BabelInput.SetValue(signal, value);
            Run(frames);
        }

        /// <summary>
        /// Key2 is pulsed to start the engine. The clutch is held for 5 frames while GearUp is
        /// pulsed, then released, and full throttle for 30 frames must leave the car in first gear
        /// above 3 km/h.
        /// </summary>
        [Fact]
        public void TheCarDrivesFromTheCockpit()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Cockpit(BabelSignal.Key2, 1);
            Cockpit(BabelSignal.Key2, 0);
            Cockpit(BabelSignal.Clutch, 1, 5);
            Cockpit(BabelSignal.GearUp, 1);
            Cockpit(BabelSignal.GearUp, 0);
            Cockpit(BabelSignal.Clutch, 0);
            Cockpit(BabelSignal.Throttle, 1, 30);

            Assert.Equal(1, car.Gear());
            Assert.True(car.SpeedInKilometersPerHour() > 3f);
            // Steer reads 0 before the wheel signal is touched. A wheel value of 0.25 is then
            // expected to read as -0.5, so the wheel signal does not reach the Steer axis
            // unchanged.
            Assert.Equal(0f, Resolve<IInputService>().GetAxis(Id("Steer")));
            Cockpit(BabelSignal.Wheel, 0.25f);
            Assert.Equal(-0.5f, Resolve<IInputService>().GetAxis(Id("Steer")));
        }

        /// <summary>
        /// Claxon posts the horn event on the truck model. The retarder follows whichever retarder
        /// signal is on: level 2, then level 1 once Retarder2 is cleared. On the gear lever, 1/7
        /// selects first gear and 1 selects reverse.
        /// </summary>
        [Fact]
        public void TheTrucksHornRetarderAndGearLeverReachItFromTheCockpit()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Truck");
            var truck = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            var retarder = truck.GetComponent<SpeedControlDevice>();
            Cockpit(BabelSignal.Claxon, 1);
            Assert.Contains("Horn_On@Truck(Clone)", AkSoundEngine.Posted);
            Cockpit(BabelSignal.Retarder2, 1);
            Assert.Equal(2, retarder.Retarder);
            Cockpit(BabelSignal.Retarder2, 0);
            Cockpit(BabelSignal.Retarder1, 1);
            Assert.Equal(1, retarder.Retarder);
            Cockpit(BabelSignal.Gear, 1f / 7f);
            Assert.Equal(1, truck.Gear());
            Cockpit(BabelSignal.Gear, 1f);
            Assert.Equal(-1, truck.Gear());
        }

        /// <summary>
        /// Key2 and AutomaticMode put the truck in automatic, and 200 frames of full throttle in D
        /// must have shifted it up to second. After braking for 100 frames, ReverseReducer must
        /// select R with gear -1, and the data bus velocity must pass 1 within 20 frames of
        /// throttle.
        /// </summary>
        [Fact]
        public void TheAutomaticGearboxDrivesInDShiftingUpAndReversesInR()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Truck");
            var truck = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Cockpit(BabelSignal.Key2, 1);
            Cockpit(BabelSignal.AutomaticMode, 1);
            Cockpit(BabelSignal.Drive, 1);
            Cockpit(BabelSignal.Throttle, 1, 200);
            Assert.False(truck.IsManual());
            Assert.Equal(GearboxAutomaticGear.D, truck.GetAutomaticMode());
            Assert.Equal(2, truck.Gear());
            Cockpit(BabelSignal.Drive, 0);
            Cockpit(BabelSignal.Throttle, 0);
            Cockpit(BabelSignal.Brake, 1, 100);
            Cockpit(BabelSignal.Brake, 0);
            Cockpit(BabelSignal.ReverseReducer, 1);
            Cockpit(BabelSignal.Throttle, 1, 20);
            Assert.Equal((GearboxAutomaticGear.R, -1), (truck.GetAutomaticMode(), truck.Gear()));
            Assert.True(Resolve<IDataBusService>().Read<float>(DataBusKey.Velocity) > 1f);
        }

        /// <summary>
        /// Key1 alone gives On, a Key2 pulse while Key1 is held gives Drive, and dropping Key1
        /// returns the car to Off.
        /// </summary>
        [Fact]
        public void TheHandBrakeAndKeyFollowTheCockpit()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Cockpit(BabelSignal.HandBrake, 1);
            Assert.True(car.HandBrake);
            Cockpit(BabelSignal.HandBrake, 0);
            Assert.False(car.HandBrake);
            Cockpit(BabelSignal.Key1, 1);
            Assert.Equal(IgnitionState.On, car.Status);
            Cockpit(BabelSignal.Key2, 1);
            Cockpit(BabelSignal.Key2, 0);
            Assert.Equal(IgnitionState.Drive, car.Status);
            Cockpit(BabelSignal.Key1, 0);
            Assert.Equal(IgnitionState.Off, car.Status);
        }

        /// <summary>
        /// Claxon2 sounds the horn on MAQSIM but not on LOGSIM, which is what the equality with the
        /// product check asserts. On both products, the product's own button from the inline data
        /// must sound it.
        /// </summary>
        [Theory]
        [InlineData("LOGSIM", BabelSignal.JoystcikRightCentralButton)]
        [InlineData("MAQSIM", BabelSignal.Claxon3)]
        public void EachProductsCockpitSoundsTheHornFromItsOwnButton(string product, BabelSignal horn)
        {
            Config = new[] { "ProductRoot=" + product };
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            Cockpit(BabelSignal.Claxon2, 1);
            Assert.Equal(product == "MAQSIM", AkSoundEngine.Posted.Contains("Horn_On@Car(Clone)"));
            Cockpit(BabelSignal.Claxon2, 0);
            Cockpit(horn, 1);
            Assert.Contains("Horn_On@Car(Clone)", AkSoundEngine.Posted);
        }

        /// <summary>
        /// Key2 leaves the machine in turtle mode, and two frames of RabbitTurtleMode switch it
        /// off. The stick signals are set one after another and all stay held. RightStickY at 1,
        /// LeftStickX at 0 and SideshiftLeft at 1 are expected to give boom 1, swing -1 and
        /// sideshift -1 on the excavator control.
        /// </summary>
        [Fact]
        public void TheMachinesCockpitMovesTheBackhoeLoadersStabilizersArmAndSideShiftAndSetsItsRabbitMode()
        {
            Config = new[] { "ProductRoot=MAQSIM", "EnableAlgoryx=true" };
            StartLoaded(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=BackhoeLoader");
            var arm = Object.FindObjectOfType<VehiclePhysics.Specialized.ExcavatorControl>();
            Cockpit(BabelSignal.Key2, 1);
            Assert.True(Resolve<IDataBusService>().Read<bool>(DataBusKey.TurtleMode));
            Cockpit(BabelSignal.RabbitTurtleMode, 1, 2);
            Assert.False(Resolve<IDataBusService>().Read<bool>(DataBusKey.TurtleMode));
            Cockpit(BabelSignal.StabilizerLeftUp, 1, 3);
            Assert.Contains("Stabilizer_On@BackhoeLoader(Clone)", AkSoundEngine.Posted);
            Cockpit(BabelSignal.RightStickY, 1);
            Cockpit(BabelSignal.LeftStickX, 0);
            Cockpit(BabelSignal.SideshiftLeft, 1, 2);
            Assert.Equal((1f, -1f, -1f), (arm.boomInput, arm.swingInput, arm.sideshiftInput));
        }

        /// <summary>
        /// For both forklift products, two frames of the ForkLift signal must give a full lift
        /// command on the AGX lifter and post the upward fork sound.
        /// </summary>
        [Theory]
        [InlineData("LIFTSIM")]
        [InlineData("LOGSIM")]
        public void TheForkliftCockpitsForkLeverLiftsTheForks(string product)
        {
            Config = new[] { "ProductRoot=" + product, "EnableAlgoryx=true" };
            StartLoaded(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=Forklift");
            Cockpit(BabelSignal.ForkLift, 1, 2);
            Assert.Equal(1f, Object.FindObjectOfType<AGXLifter>().liftCommand);
            Assert.Contains("Fork_Movement_UP@Forklift(Clone)", AkSoundEngine.Posted);
        }

        /// <summary>
        /// The inching pedal at 0.6 reaches the bus while the dead-man pedal stays at 0, which
        /// shows that the two pedals are kept apart. Pressing the dead-man pedal then sets only its
        /// own key to 1.
        /// </summary>
        [Fact]
        public void TheLogSimCockpitsInchingAndDeadManPedalsReachTheForkliftsPedalTimes()
        {
            Config = new[] { "ProductRoot=LOGSIM", "EnableAlgoryx=true" };
            StartLoaded(Mode.Debug, "SCENARIO=Quarry", "VEHICLE_TYPE=Forklift");
            var bus = Resolve<IDataBusService>();
            Cockpit(BabelSignal.InchingPedal, 0.6f, 2);
            Assert.Equal((0.6f, 0f), (bus.Read<float>(DataBusKey.InchingPedal), bus.Read<float>(DataBusKey.DeadmanPedal)));
            Cockpit(BabelSignal.DeadManPedal, 1, 2);
            Assert.Equal(1f, bus.Read<float>(DataBusKey.DeadmanPedal));
        }

        /// <summary>
        /// After ignition, the slow-speed lamp on the lift dashboard is fully opaque. Two frames of
        /// RabbitMode must make it fully transparent.
        /// </summary>
        [Fact]
        public void TheLiftCockpitsRabbitSwitchPutsOutTheLiftsTurtleLamp()
        {
            Config = new[] { "ProductRoot=LIFTSIM" };
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Lift");
            Cockpit(BabelSignal.Ignition, 1, 3);
            var lamp = GameObject.Find("LiftDashboard").GetComponentInChildren<TellaDor.HUD.HDES_LSP_LightIndicators>().SlowSpeedMode;
            Assert.Equal(1f, lamp.color.a);
            Cockpit(BabelSignal.RabbitMode, 1, 2);
            Assert.Equal(0f, lamp.color.a);
        }

        /// <summary>
        /// With ignition on and Gear_D1 held, 50 frames of throttle start the motor sound, select D
        /// and pass 3 km/h. WaBrake sets the hand brake, and releasing Gear_D1 must drop the lift
        /// to N with gear 0.
        /// </summary>
        [Fact]
        public void TheLiftDrivesFromTheLiftCockpitsDirectionLever()
        {
            Config = new[] { "ProductRoot=LIFTSIM" };
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Lift");
            var lift = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Cockpit(BabelSignal.Ignition, 1);
            Cockpit(BabelSignal.Gear_D1, 1);
            Cockpit(BabelSignal.Throttle, 1, 50);
            Assert.Contains("Motor_In@Lift(Clone)", AkSoundEngine.Posted);
            Assert.Equal(GearboxAutomaticGear.D, lift.GetAutomaticMode());
            Assert.True(lift.SpeedInKilometersPerHour() > 3f);
            Cockpit(BabelSignal.WaBrake, 1);
            Assert.True(lift.HandBrake);
            Cockpit(BabelSignal.Gear_D1, 0);
            Assert.Equal((GearboxAutomaticGear.N, 0), (lift.GetAutomaticMode(), lift.Gear()));
        }

        /// <summary>
        /// Two thrown Warning events and an on-screen Belt press must both read as pressed after
        /// one step and as released after three more frames. The on-screen Brake value of 0.5 must
        /// still be held at that point.
        /// </summary>
        [Fact]
        public void AFalseEventIsAOneUpdatePressAndAnOnScreenAxisHolds()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var input = Resolve<IInputService>();
            Resolve<FalseEventsControllerForRewired>().ThrowsAction(Id("Warning"));
            Resolve<FalseEventsControllerForRewired>().ThrowsAction(Id("Warning"));
            Resolve<OnGUIControllerForRewired>().SetAction(ReInput.mapping.GetAction("Brake"), 0.5f);
            Resolve<OnGUIControllerForRewired>().SetAction(ReInput.mapping.GetAction("Belt"), true);
            EngineLoop.Step();
            Assert.True(input.GetButton(Id("Warning")));
            Assert.True(input.GetButton(Id("Belt")));
            Run(3);
            Assert.False(input.GetButton(Id("Warning")));
            Assert.False(input.GetButton(Id("Belt")));
            Assert.Equal(0.5f, input.GetAxis(Id("Brake")));
        }

        /// <summary>
        /// The decorator is injected with the cockpit as an extra argument and initialised by hand.
        /// One frame later DPadUp must read as pressed through the input service.
        /// </summary>
        [Fact]
        public void ADecoratedCockpitWritesItsExtraButtonOnEveryUpdate()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var cockpit = new GlobalBabelControllerForRewired();
            var decorator = new BabelDummyDecorator();
            Resolve<Zenject.DiContainer>().Inject(cockpit);
            Resolve<Zenject.DiContainer>().Inject(decorator, cockpit);
            decorator.Initialize();
            Run(1);
            Assert.True(Resolve<IInputService>().GetButton(Id("DPadUp")));
        }

        /// <summary>
        /// Axis 278 is written straight to the custom controller, and each GetAxis call adds one
        /// deltaTime, even within the same frame. Two reads give deltaTime and then 2 × deltaTime,
        /// and 200 more reads must clamp it at 1. A rate of -1 plus one step then gives 1 -
        /// deltaTime. Throttle, set in the same frame, must read back its 0.7 unchanged.
        /// </summary>
        [Fact]
        public void TheDialAccumulatesItsRateClampedAndOtherAxesPassThrough()
        {
            StartLoaded(Mode.Debug, "SCENARIO=Circuit", "VEHICLE_TYPE=Car");
            var input = Resolve<IInputService>();
            ReInput.controllers.CustomControllers[0].SetAxisValue(278, 1f);
            Set("Throttle", 0.7f);
            float first = input.GetAxis(278);
            Assert.Equal(Time.deltaTime, first, 4);
            Assert.Equal(2 * Time.deltaTime, input.GetAxis(278), 4);
            Assert.Equal(0.7f, input.GetAxis(Id("Throttle")));
            for (int i = 0; i < 200; i++)
            {
                input.GetAxis(278);
            }
            Assert.Equal(1f, input.GetAxis(278));
            ReInput.controllers.CustomControllers[0].SetAxisValue(278, -1f);
            EngineLoop.Step();
            Assert.Equal(1f - Time.deltaTime, input.GetAxis(278), 4);
        }
    }
}
