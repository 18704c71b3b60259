/*
 * Starts the simulator with weather, daytime and modifier parameters, then checks what the
 * environment service records, which modifiers it applies and what the sky shows. StartEnvironment
 * runs debug mode on the circuit with a car and waits for the service to report ready. Applied
 * reads the applied modifiers' types sorted by enum value, so expected arrays are written in that
 * order. Later weather and daytime changes are made on the service and read back at once.
 */
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
using UnityEngine;
using Xunit;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace Tests
{
    public class EnvironmentTests : EngineTest
    {
        private IEnvironmentService StartEnvironment(params string[] parameters)
        {
            Start(Mode.Debug, new[] { "SCENARIO=Circuit", "VEHICLE_TYPE=Car" }.Concat(parameters).ToArray());
            var environment = Resolve<IEnvironmentService>();
            RunUntil(() => environment.IsServiceReady);
            return environment;
        }

        private static TModifiers[] Applied(IEnvironmentService environment) =>
            environment.EnvironmentConfig.ModifiersApplied.Select(m => m.ModifierType).OrderBy(m => m).ToArray();

        [Fact]
        public void WeatherAndDaytimeComeFromTheExerciseToTheSkyAndADaytimeChangeIsAnnounced()
        {
            IEnvironmentConfiguration announced = null;
            // The weather is given in lower case but recorded as RAINY.
            var environment = StartEnvironment("WEATHER=rainy", "WEATHER_INTENSITY=HIGH", "DAYTIME=NIGHT");
            // Subscribed after the start, so only the later daytime change is seen.
            environment.OnEnvConfiguration += c => announced = c;

            Assert.Equal((TDaytime.NIGHT, TWeather.RAINY, TIntensity.HIGH),
                (environment.EnvironmentConfig.CurrentDaytime, environment.EnvironmentConfig.CurrentWeather, environment.EnvironmentConfig.CurrentIntensity));
            Assert.Equal(new[] { TModifiers.RAINY, TModifiers.DAYTIME }, Applied(environment));
            // Night puts the sky hour at 23; dawn below moves it to 7.
            Assert.Equal(("RAINY HIGH", 23f), (EnviroSkyMgr.instance.currentWeatherPreset.Name, EnviroSky.instance.internalHour));

            environment.ChangeDaytime(TDaytime.DAWN);

            Assert.Same(environment.EnvironmentConfig, announced);
            Assert.Equal(7f, EnviroSky.instance.internalHour);
        }

        [Fact]
        public void AScenarioWithADebugEnvironmentGetsTheDebugServiceWhichAppliesNoModifier()
        {
            // Quarry in simulation mode records the rainy weather but applies no modifier, not
            // even the requested aquaplaning.
            Start(Mode.Simulation, "SCENARIO=Quarry", "VEHICLE_TYPE=Car", "WEATHER=RAINY", "MODIFIERS=AQUAPLANING");
            var environment = Resolve<IEnvironmentService>();
            RunUntil(() => environment.IsServiceReady);

            Assert.IsType<DebugEnvironmentService>(environment);
            Assert.Null(Resolve<IEnvironmentComponents>().DeformableSurfaceEnvironment);
            Assert.Equal(TWeather.RAINY, environment.EnvironmentConfig.CurrentWeather);
            Assert.Empty(Applied(environment));
        }

        [Fact]
        public void AStormHasNoLightningWhileTheCameraIsUnderACeiling()
        {
            var environment = StartEnvironment("WEATHER=HAIL", "WEATHER_INTENSITY=HIGH");
            var storm = EnviroSkyMgr.instance.currentWeatherPreset;
            var roof = new GameObject("Roof").AddComponent<BoxCollider>();
            // A box collider five units above the main camera.
            roof.transform.position = Resolve<IAWSCameraService>().MainCamera.position + new Vector3(0f, 5f, 0f);
            Run(2);
            Assert.False(storm.isLightningStorm);

            // The preset captured before the change is read again afterwards.
            environment.ChangeWeather(TWeather.HAIL, TIntensity.LOW);
            Assert.True(storm.isLightningStorm);
        }

        [Fact]
        public void IntensityFollowsTheWeatherAndEventsNeedTheirWeather()
        {
            var environment = StartEnvironment("WEATHER=SUNNY", "WEATHER_INTENSITY=HIGH", "MODIFIERS=AQUAPLANING,ICY_ADHERENCE", "WIND_INTENSITY=LOW");

            // Sunny forces the intensity to NONE despite HIGH, and neither requested event
            // applies. Wind comes from WIND_INTENSITY.
            Assert.Equal(TIntensity.NONE, environment.EnvironmentConfig.CurrentIntensity);
            Assert.Equal(new[] { TModifiers.SUNNY, TModifiers.WIND, TModifiers.DAYTIME }, Applied(environment));

            environment.ChangeWeather(TWeather.RAINY, TIntensity.NONE);
            // Rain asked for at NONE is raised to LOW, and aquaplaning now applies.
            Assert.Equal(TIntensity.LOW, environment.EnvironmentConfig.CurrentIntensity);
            Assert.Contains(environment.EnvironmentConfig.ModifiersApplied, m => m is AquaplaningModifier);

            environment.ChangeWeather(TWeather.SNOW, TIntensity.MODERATE);
            // Snow drops aquaplaning and adds icy adherence.
            Assert.Equal(new[] { TModifiers.SNOW, TModifiers.WIND, TModifiers.DAYTIME, TModifiers.ICY_ADHERENCE }, Applied(environment));
        }
    }
}
