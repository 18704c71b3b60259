using System.Linq;
using TellaDor.Services.EnvironmentService;
using TellaDor.SimulatorModes;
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
        public void WeatherAndDaytimeComeFromTheExerciseAndAModifierChangesThem()
        {
            var environment = StartEnvironment("WEATHER=rainy", "WEATHER_INTENSITY=HIGH", "DAYTIME=NIGHT");
            IEnvironmentConfiguration announced = null;
            environment.OnEnvConfiguration += c => announced = c;

            Assert.Equal((TDaytime.NIGHT, TWeather.RAINY, TIntensity.HIGH),
                (environment.EnvironmentConfig.CurrentDaytime, environment.EnvironmentConfig.CurrentWeather, environment.EnvironmentConfig.CurrentIntensity));
            Assert.Equal(new[] { TModifiers.RAINY, TModifiers.DAYTIME }, Applied(environment));

            environment.ChangeModifierEvent(TModifier.FOG, true);

            Assert.Same(environment.EnvironmentConfig, announced);
            Assert.Contains(announced.ModifiersApplied, m => m is FogModifier);
        }

        [Fact]
        public void IntensityFollowsTheWeatherAndEventsNeedTheirWeather()
        {
            var environment = StartEnvironment("WEATHER=SUNNY", "WEATHER_INTENSITY=HIGH", "MODIFIERS=AQUAPLANING,ICY_ADHERENCE", "WIND_INTENSITY=LOW");

            Assert.Equal(TIntensity.NONE, environment.EnvironmentConfig.CurrentIntensity);
            Assert.Equal(new[] { TModifiers.SUNNY, TModifiers.WIND, TModifiers.DAYTIME }, Applied(environment));

            environment.ChangeWeather(TWeather.RAINY, TIntensity.NONE);
            Assert.Equal(TIntensity.LOW, environment.EnvironmentConfig.CurrentIntensity);
            Assert.Contains(environment.EnvironmentConfig.ModifiersApplied, m => m is AquaplaningModifier);

            environment.ChangeWeather(TWeather.SNOW, TIntensity.MODERATE);
            Assert.Equal(new[] { TModifiers.SNOW, TModifiers.WIND, TModifiers.DAYTIME, TModifiers.ICY_ADHERENCE }, Applied(environment));
        }
    }
}
