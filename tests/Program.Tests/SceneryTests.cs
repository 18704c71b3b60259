/*
 * Tests how the country in the configuration and the chosen scenario select vegetation and
 * settings resources. StartIn sets the Country config entry, always adds VEHICLE_TYPE=Car, starts
 * in Debug mode and waits for the vegetation service, so tests that use it begin with vegetation
 * in place. The settings test registers resources at chosen paths before starting to check which
 * path wins.
 */
using System.Linq;
using AwesomeTechnologies.VegetationStudio;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SceneryTests : EngineTest
    {
        private void StartIn(string country, params string[] parameters)
        {
            // Config is assigned before Start, so the country is already set when the engine
            // starts.
            Config = new[] { "Country=" + country };
            Start(Mode.Debug, new[] { "VEHICLE_TYPE=Car" }.Concat(parameters).ToArray());
            var vegetation = Resolve<IVegetationService>();
            RunUntil(() => vegetation.IsServiceReady);
        }

        [Fact]
        public void TheCountrysVegetationGrowsAndTakesTheSnowOfTheWeather()
        {
            StartIn("br", "SCENARIO=Circuit", "WEATHER=SNOW", "WEATHER_INTENSITY=MODERATE");
            var system = VegetationStudioManager.Instance.VegetationSystemList[0];

            // Country "br" is expected to select the TROPICAL vegetation package.
            Assert.Equal("TROPICALVegetation", system.PersistentVegetationStorage.PersistentVegetationStoragePackage.name);
            // SNOW at MODERATE intensity must give a snow amount of 0.6.
            Assert.Equal(0.6f, system.EnvironmentSettings.SnowAmount);
            Assert.Contains(Resolve<IAWSCameraService>().MainLogicCamera.EnvironmentCameras[0], VegetationStudioManager.Instance.Cameras);

            Resolve<IEnvironmentService>().ChangeWeather(EnvironmentParams.TWeather.SUNNY, EnvironmentParams.TIntensity.NONE);
            // The change to sunny weather with no intensity must reset the snow amount to 0 at
            // once, without running a frame.
            Assert.Equal(0f, system.EnvironmentSettings.SnowAmount);
        }

        [Fact]
        public void InVRTheVegetationTakesTheVRDensity()
        {
            // VR presence is set before startup.
            UnityEngine.XR.XRDevice.isPresent = true;
            StartIn("br", "SCENARIO=Circuit");
            var setting = Resolve<IConfiguration>().GetSetting<VegetationSetting>();

            ((VegetationService)Resolve<IVegetationService>()).UpdateVegetation();

            // After UpdateVegetation is called on the concrete service, the grass density must
            // equal the VR density from VegetationSetting.
            Assert.Equal(setting.vrDensity.grassDensity, VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.GrassDensity);
        }

        [Fact]
        public void SettingsComeFromTheSceneryAndCountryFirstThenEitherThenTheDefault()
        {
            // Resource paths follow the form Settings/<scenery>/<country>/<type>. The traffic
            // speeds exist for URBAN/ES, while the basic setting exists only under URBAN/DEFAULT
            // and DEFAULT/ES.
            var speeds = ScriptableObject.CreateInstance<TrafficSpeedsSetting>();
            var spanishBasic = ScriptableObject.CreateInstance<BasicScenerySetting>();
            Resources.Register("Settings/URBAN/ES/TrafficSpeedsSetting", speeds);
            Resources.Register("Settings/URBAN/DEFAULT/BasicScenerySetting", ScriptableObject.CreateInstance<BasicScenerySetting>());
            Resources.Register("Settings/DEFAULT/ES/BasicScenerySetting", spanishBasic);

            StartIn("es", "SCENARIO=Urban");
            var configuration = Resolve<IConfiguration>();
            // The exact URBAN/ES match is taken for the traffic speeds.
            Assert.Same(speeds, configuration.GetSetting<TrafficSpeedsSetting>());
            // With no exact match, the DEFAULT/ES instance wins over URBAN/DEFAULT, so the country
            // with the default scenery is tried before the scenery with the default country.
            Assert.Same(spanishBasic, configuration.GetSetting<BasicScenerySetting>());
        }

        [Fact]
        public void UrbanLoadsWithItsLaneNetworkAndSpawnPoint()
        {
            StartLoaded(Mode.Simulation, "SCENARIO=Urban", "VEHICLE_TYPE=Car");

            // The Urban scenery must bring exactly two lanes.
            Assert.Equal(2, Resolve<ITrafficService>().TsMainManager.lanes.Length);
        }
    }
}
