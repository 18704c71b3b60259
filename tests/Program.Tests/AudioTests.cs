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
        private Vehicle _car;

        private void Load(params string[] parameters)
        {
            StartLoaded(Mode.Debug, new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car" }.Concat(parameters).ToArray());
            _car = (Vehicle)Resolve<IVehicleService>().MainVehicle.Dynamics;
            Press("Ignition");
        }

        private static int Count(string audioEvent) => AkSoundEngine.Posted.Count(p => p == audioEvent + "@Car(Clone)");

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
            Scene.Dispose();
            Scene = null;
            Assert.False(AkSoundEngine.IsPlaying("Movement"));
        }

        [Fact]
        public void CrossingAnExpansionJointSoundsAsTheCarGoesOnAndOffIt()
        {
            Load();
            Trigger(VehiclePerceptionController.ExpansionJointTag, _car.transform.position + _car.transform.forward * 4f, 0.3f);
            ShiftGear("GearUp", 1f);
            Set("Throttle", 1f);
            RunUntil(() => AkSoundEngine.Posted.Any(p => p.StartsWith("Joint_In@")));
            Assert.Equal(0, AkSoundEngine.Posted.Count(p => p.StartsWith("Joint_Out@")));

            RunUntil(() => AkSoundEngine.Posted.Any(p => p.StartsWith("Joint_Out@")));
            Assert.Equal(1, AkSoundEngine.Posted.Count(p => p.StartsWith("Joint_In@")));
        }

        [Fact]
        public void AShiftWithoutTheClutchGrindsAndOneWithItSoundsOnTheRelease()
        {
            Load();
            ShiftGear("GearUp", 0f);
            Assert.Equal(1, Count("Gear_Grinds"));
            Assert.Equal(0, Count("Gear"));

            ShiftGear("GearUp", 1f);
            Assert.Equal(1, Count("Gear_Grinds"));
            Assert.Equal(1, Count("Gear"));
        }

        [Fact]
        public void TheBlinkersTickWhileAnyIsOnAndStopWhenAllAreOff()
        {
            Load();
            Set("LeftBlinker", 1f, 2);
            Assert.Equal(1, Count("Indicadores_On"));
            int offs = Count("Indicadores_Off");

            Set("Warning", 1f, 2);
            Set("LeftBlinker", 0f, 2);
            Assert.Equal(1, Count("Indicadores_On"));
            Assert.Equal(offs, Count("Indicadores_Off"));

            Set("Warning", 0f, 2);
            Assert.Equal(offs + 1, Count("Indicadores_Off"));
        }

        [Fact]
        public void TheParkingSensorBeepsFasterAsTheObstacleBehindNears()
        {
            Load();
            var obstacle = new GameObject("Wall").AddComponent<BoxCollider>();
            obstacle.size = new Vector3(4f, 2f, 0.2f);
            obstacle.transform.position = _car.transform.position - _car.transform.forward * 2f;
            Run(2);
            Assert.False(AkSoundEngine.IsPlaying("Sensor_Park_On"));

            ShiftGear("GearDown", 1f);
            Assert.True(AkSoundEngine.IsPlaying("Sensor_Park_On"));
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
            Assert.Equal("Rain_High", AkSoundEngine.GetSwitch("Weather", sounds));
            Assert.True(AkSoundEngine.IsPlaying("Weather_On"));
            Assert.Equal("Out", AkSoundEngine.GetState("Tunnel"));

            var roof = new GameObject("Roof").AddComponent<BoxCollider>();
            roof.size = new Vector3(20f, 1f, 20f);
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
