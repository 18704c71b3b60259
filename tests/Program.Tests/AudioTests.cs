/*
 * Drives the simulator through its input names and checks the sound engine's record of what was
 * posted, played, or set as a parameter, state or switch, one vehicle or scene feature per test.
 * Each test starts a Debug-mode scenario in one of two ways. Load also turns the ignition on for
 * the circuit car, while LoadVehicle leaves the engine off. A posted event is recorded as the
 * event name joined to the emitting object's name with an @, so Count is the usual check.
 * ShiftGear gives the clutch, shift, release order that the gearbox sounds depend on.
 */
using System.Linq;
using Perception;
using TellaDor.SimulatorModes;
using UnityEngine;
using VehicleDynamics;
using Xunit;

namespace Tests
{
    public class AudioTests : EngineTest
    {
        /// <summary>
        /// Dynamics of the main vehicle, cast to Vehicle; Load or LoadVehicle sets it before any
        /// test reads it.
        /// </summary>
        private Vehicle _car;

        private void Load(params string[] parameters)
        {
            // Extra parameters go after the defaults, e.g. Load("WEATHER=RAINY") starts the
            // circuit car in rain.
            StartLoaded(Mode.Debug, new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car" }.Concat(parameters).ToArray());
            _car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            // The engine is started here, so tests built on Load begin with one Motor_On already
            // posted.
            Press("Ignition");
        }

        /// <summary>
        /// Matches the whole posted string, e.g. Count("Horn_On") counts only "Horn_On@Car(Clone)",
        /// so events from other objects are left out.
        /// </summary>
        private static int Count(string audioEvent, string vehicle = "Car") => AkSoundEngine.Posted.Count(p => p == audioEvent + "@" + vehicle + "(Clone)");

        private void LoadVehicle(string vehicle, string scenario = "Circuit")
        {
            // No ignition press here: the lift and bulldozer tests press it themselves, and the
            // bus tests run with the engine off.
            StartLoaded(Mode.Debug, "SCENARIO=" + scenario, "VEHICLE_TYPE=" + vehicle);
            _car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
        }

        /// <summary>
        /// With clutch 0 the shift happens with the pedal up, which is how the grinding tests make
        /// a clutchless shift; the pedal is always released afterwards.
        /// </summary>
        private static void ShiftGear(string shift, float clutch)
        {
            Set("Clutch", clutch, 3);
            Press(shift);
            Set("Clutch", 0f, 3);
        }

        [Fact]
        public void TheCarSoundsFromTheStart()
        {
            Load();
            Assert.Contains("Common", AkSoundEngine.LoadedBanks);
            Assert.Equal(1, Count("Motor_On"));

            ShiftGear("GearUp", 1f);
            Set("Throttle", 1f, 40);
            // Rpm is a normalised parameter: after 40 steps of full throttle in first it must lie
            // between 0.2 and 1 and equal Rpm over maxRpm to two decimals.
            Assert.InRange(AkSoundEngine.GetRTPCValue("Rpm"), 0.2f, 1f);
            Assert.Equal(_car.Rpm() / _car.maxRpm, AkSoundEngine.GetRTPCValue("Rpm"), 2);
            Set("Throttle", 0f, 1);

            Set("Horn", 1f);
            Assert.Equal(1, Count("Horn_On"));
            Set("Horn", 0f);
            Assert.Equal(1, Count("Horn_Off"));

            Press("Ignition");
            Assert.Equal(1, Count("Motor_Off"));

            Assert.True(AkSoundEngine.IsPlaying("Movement"));
            // Disposing the scene ends the exercise, and the looping Movement sound must stop with
            // it.
            Scene.Dispose();
            Scene = null;
            Assert.False(AkSoundEngine.IsPlaying("Movement"));
        }

        [Fact]
        public void CrossingAnExpansionJointSoundsAsTheCarGoesOnAndOffIt()
        {
            Load();
            // A joint trigger of size 0.3, 4 m ahead of the car, is driven over in first gear.
            Trigger(VehiclePerceptionController.ExpansionJointTag, _car.transform.position + _car.transform.forward * 4f, 0.3f);
            ShiftGear("GearUp", 1f);
            Set("Throttle", 1f);
            RunUntil(() => AkSoundEngine.Posted.Any(p => p.StartsWith("Joint_In@")));
            // When the car enters the joint no exit sound has been posted yet; once it leaves,
            // there is still only one entry sound.
            Assert.Equal(0, AkSoundEngine.Posted.Count(p => p.StartsWith("Joint_Out@")));

            RunUntil(() => AkSoundEngine.Posted.Any(p => p.StartsWith("Joint_Out@")));
            Assert.Equal(1, AkSoundEngine.Posted.Count(p => p.StartsWith("Joint_In@")));
        }

        [Fact]
        public void AShiftWithoutTheClutchGrindsAndOneWithItSoundsOnTheRelease()
        {
            Load();
            ShiftGear("GearUp", 0f);
            // A shift with the clutch up posts Gear_Grinds and no Gear; the next shift, with the
            // clutch down, adds a single Gear.
            Assert.Equal(1, Count("Gear_Grinds"));
            Assert.Equal(0, Count("Gear"));

            ShiftGear("GearUp", 1f);
            Assert.Equal(1, Count("Gear_Grinds"));
            Assert.Equal(1, Count("Gear"));
        }

        [Fact]
        public void InMexicoAClutchlessShiftIntoSecondOrUpGrindsOnlyOutsideItsRpmBand()
        {
            // Config is set before Load so the country rule applies to this run.
            Config = new[] { "Country=MX" };
            Load();
            ShiftGear("GearUp", 1f);
            Set("Throttle", 1f);
            RunUntil(() => _car.SpeedInMeterPerSecond() > 4.5f);
            // Once the car passes 4.5 m/s in first, a clutchless shift into second does not grind,
            // but the next clutchless shift, into third at about the same speed, does.
            ShiftGear("GearUp", 0f);
            Assert.Equal(0, Count("Gear_Grinds"));

            ShiftGear("GearUp", 0f);
            Assert.Equal(1, Count("Gear_Grinds"));
        }

        [Fact]
        public void TheTrucksAirBrakeHissesWhenAHardBrakeIsLetGo()
        {
            LoadVehicle("Truck");
            // A light brake released and a hard brake eased to 0.9 both stay silent; only letting
            // go of the hard brake posts Air_Brake, and only once.
            Set("Brake", 0.5f, 3);
            Set("Brake", 0f, 3);
            Set("Brake", 1f, 3);
            Set("Brake", 0.9f, 3);
            Assert.Equal(0, Count("Air_Brake", "Truck"));

            Set("Brake", 0f, 3);
            Assert.Equal(1, Count("Air_Brake", "Truck"));
        }

        [Fact]
        public void TheBusSoundsItsPassengersItsDoorsOncePerTwoAndAHalfSecondsEachAndItsStopBell()
        {
            LoadVehicle("Bus");
            // Passenger and interior sounds, half crowd intensity and closed doors are the bus's
            // state right after loading.
            Assert.True(AkSoundEngine.IsPlaying("Crowd_Bus_In"));
            Assert.True(AkSoundEngine.IsPlaying("Interior_Velocity"));
            Assert.Equal(0.5f, AkSoundEngine.GetRTPCValue("Crowd_Intensity_Bus_In"));
            Assert.Equal("Close", AkSoundEngine.GetState("Door_Bus"));

            Run(2);
            Press("FrontDoor");
            Press("BackDoors");
            // Each door posts its own open sound, so two doors give 2, and the shared door state
            // turns Open.
            Assert.Equal(2, Count("Bus_Open_Door", "Bus"));
            Assert.Equal("Open", AkSoundEngine.GetState("Door_Bus"));
            Press("FrontDoor");
            Assert.Equal(0, Count("Bus_Close_Door", "Bus"));
            // Closing the front door posts no sound at once; the test waits for the close sound,
            // with 130 as the second argument to RunUntil.
            RunUntil(() => Count("Bus_Close_Door", "Bus") == 1, 130);
            Assert.Equal("Close", AkSoundEngine.GetState("Door_Bus"));

            // The bell input is written straight into axis 374 of the first Rewired custom
            // controller, not through a named input.
            Rewired.ReInput.controllers.CustomControllers[0].SetAxisValue(374, 1f);
            Run(1);
            Assert.Equal(1, Count("Bus_Stop_Bell", "Bus"));
        }

        [Fact]
        public void TheLiftsMotorStartsReversesAndStopsAndItsBeltAlarmSoundsUntilTheBeltIsFastened()
        {
            LoadVehicle("Lift");
            Assert.False(AkSoundEngine.IsPlaying("Belt_On"));
            Press("Ignition");
            Assert.Equal(1, Count("Motor_In", "Lift"));
            Assert.Equal(1, Count("Motor_On", "Lift"));
            // The belt alarm starts with the motor and stops once Belt has been set to 1.
            Assert.True(AkSoundEngine.IsPlaying("Belt_On"));
            Set("Belt", 1f, 2);
            Assert.False(AkSoundEngine.IsPlaying("Belt_On"));

            Press("Reverse");
            Assert.True(AkSoundEngine.IsPlaying("Reverse_On"));
            // Turning the engine off must also end the reverse sound.
            Press("Ignition");
            Assert.Equal(1, Count("Motor_Off", "Lift"));
            Assert.False(AkSoundEngine.IsPlaying("Reverse_On"));
        }

        [Fact]
        public void TheLiftsRunningMotorSoundStopsWhenItsEngineStops()
        {
            LoadVehicle("Lift");
            Press("Ignition");
            Assert.True(AkSoundEngine.IsPlaying("Motor_On"));
            Press("Ignition");
            Assert.False(AkSoundEngine.IsPlaying("Motor_On"));
        }

        [Fact]
        public void TheBulldozersBladeSoundsAsItMovesAndWhileItDragsOnTheGroundDriving()
        {
            LoadVehicle("Bulldozer");
            Press("Ignition");
            // Lowering the blade for 60 steps posts one Arm_Push_On; driving in first with the
            // blade down then posts Snowplough_On.
            Set("BladeLift", -1f, 60);
            Assert.Equal(1, Count("Arm_Push_On", "Bulldozer"));
            Set("BladeLift", 0f);
            ShiftGear("GearUp", 1f);
            Set("Throttle", 1f);
            RunUntil(() => Count("Snowplough_On", "Bulldozer") == 1);

            // Raising the blade posts Arm_Pull_On and Snowplough_Off.
            Set("BladeLift", 1f, 10);
            Assert.Equal(1, Count("Arm_Pull_On", "Bulldozer"));
            Assert.Equal(1, Count("Snowplough_Off", "Bulldozer"));
        }

        [Fact]
        public void TheQuarrySoundsItsAmbienceUntilTheExerciseEnds()
        {
            LoadVehicle("Car", "Quarry");
            Assert.True(AkSoundEngine.IsPlaying("Amb_On"));
            Scene.Dispose();
            Scene = null;
            // The ambience ends by posting Amb_Off when the scene is disposed.
            Assert.Equal(1, Count("Amb_Off"));
        }

        [Fact]
        public void TheBlinkersTickWhileAnyIsOnAndStopWhenAllAreOff()
        {
            Load();
            Set("LeftBlinker", 1f, 2);
            Assert.Equal(1, Count("Indicadores_On"));
            // Off events posted before this point are recorded, so later counts are compared
            // against them rather than against zero.
            int offs = Count("Indicadores_Off");

            Set("Warning", 1f, 2);
            Set("LeftBlinker", 0f, 2);
            Assert.Equal(1, Count("Indicadores_On"));
            // With Warning on, releasing the left blinker keeps the ticking: no second On and no
            // new Off.
            Assert.Equal(offs, Count("Indicadores_Off"));

            Set("Warning", 0f, 2);
            // A single Off is posted only when the last blinker source goes off.
            Assert.Equal(offs + 1, Count("Indicadores_Off"));
        }

        [Fact]
        public void TheParkingSensorBeepsFasterAsTheObstacleBehindNears()
        {
            Load();
            var obstacle = new GameObject("Wall").AddComponent<BoxCollider>();
            obstacle.size = new Vector3(4f, 2f, 0.2f);
            // The wall stands 2 m behind the car's origin; in neutral the sensor stays silent.
            obstacle.transform.position = _car.transform.position - _car.transform.forward * 2f;
            Run(2);
            Assert.False(AkSoundEngine.IsPlaying("Sensor_Park_On"));

            ShiftGear("GearDown", 1f);
            Assert.True(AkSoundEngine.IsPlaying("Sensor_Park_On"));
            // At 2 m the Distance parameter reads 0.3 to 0.4. Moving the wall to 2.9 m must lower
            // it by at least 0.2, and at 4 m the sensor stops while the reverse sound continues.
            float near = AkSoundEngine.GetRTPCValue("Distance");
            Assert.InRange(near, 0.3f, 0.4f);

            obstacle.transform.position = _car.transform.position - _car.transform.forward * 2.9f;
            Run(2);
            Assert.InRange(AkSoundEngine.GetRTPCValue("Distance"), 0f, near - 0.2f);

            obstacle.transform.position = _car.transform.position - _car.transform.forward * 4f;
            Run(2);
            Assert.False(AkSoundEngine.IsPlaying("Sensor_Park_On"));
            Assert.True(AkSoundEngine.IsPlaying("Reverse_On"));

            ShiftGear("GearUp", 1f);
            Assert.False(AkSoundEngine.IsPlaying("Reverse_On"));
        }

        [Fact]
        public void TheRainSoundsUntilARoofCoversTheCar()
        {
            Load("WEATHER=RAINY", "WEATHER_INTENSITY=HIGH");
            var sounds = Object.FindObjectOfType<TellaDor.Services.Audio.Managers.EnvironmentAudioManager>().gameObject;
            // The weather switch is read on the environment audio manager's object; high rain
            // gives Rain_High, and the tunnel state starts Out.
            Assert.Equal("Rain_High", AkSoundEngine.GetSwitch("Weather", sounds));
            Assert.True(AkSoundEngine.IsPlaying("Weather_On"));
            Assert.Equal("Out", AkSoundEngine.GetState("Tunnel"));

            var roof = new GameObject("Roof").AddComponent<BoxCollider>();
            roof.size = new Vector3(20f, 1f, 20f);
            // A 20 by 20 m roof 5 m above the car silences the rain and sets Tunnel to In within 3
            // steps; disabling its collider restores both.
            roof.transform.position = _car.transform.position + Vector3.up * 5f;
            Run(3);
            Assert.False(AkSoundEngine.IsPlaying("Weather_On"));
            Assert.Equal("In", AkSoundEngine.GetState("Tunnel"));

            roof.enabled = false;
            Run(3);
            Assert.True(AkSoundEngine.IsPlaying("Weather_On"));
            Assert.Equal("Out", AkSoundEngine.GetState("Tunnel"));
        }
    }
}
