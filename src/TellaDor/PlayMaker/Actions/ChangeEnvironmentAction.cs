using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// The instructor's action changes the daytime, the weather (at its current intensity) or the
    /// intensity of the current weather.
    /// </summary>
    [ActionCategory("Environment")]
    public class ChangeEnvironmentAction : PIEventAction
    {
        public EnvironmentParams.TDaytime? Daytime;
        public EnvironmentParams.TWeather? Weather;
        public EnvironmentParams.TIntensity? Intensity;

        [Inject] private IEnvironmentService _environmentService;

        protected override void OnPressed(InputEventData eventData)
        {
            IEnvironmentConfiguration current = _environmentService.EnvironmentConfig;
            if (Daytime.HasValue)
            {
                _environmentService.ChangeDaytime(Daytime.Value);
                return;
            }
            _environmentService.ChangeWeather(Weather ?? current.CurrentWeather, Intensity ?? current.CurrentIntensity);
        }
    }
}
