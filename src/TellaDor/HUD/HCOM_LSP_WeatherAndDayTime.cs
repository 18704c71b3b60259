/*
 * Shows the current daytime and weather icons from the environment service. The configuration is
 * applied once when the component is shown and again on every OnEnvConfiguration event until it is
 * hidden.
 */
using Zenject;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.HUD
{
    public class HCOM_LSP_WeatherAndDayTime : AbstractHComponent
    {
        private HDES_LSP_WeatherAndDayTime _descriptor;

        private IEnvironmentService _environmentService;

        [Inject]
        private void Construct(IEnvironmentService environmentService)
        {
            _environmentService = environmentService;
        }
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_LSP_WeatherAndDayTime)ComponentDescriptor;
        }

        /// <summary>
        /// Subscribes before applying the current configuration; each show should be paired with
        /// HideComponent, which removes the handler.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            _environmentService.OnEnvConfiguration += EnvironmentServiceOnOnEnvConfiguration;
            HandleOnDaytime(_environmentService.EnvironmentConfig.CurrentDaytime);
            HandleOnWeather( _environmentService.EnvironmentConfig.CurrentWeather);
        }

        private void EnvironmentServiceOnOnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            HandleOnDaytime(environmentConfiguration.CurrentDaytime);
            HandleOnWeather(environmentConfiguration.CurrentWeather);
        }

        private void HandleOnDaytime(EnvironmentParams.TDaytime value)
        {
            // The enum value indexes the sprite array, so DayTimeImages must follow the enum order
            // with an entry for every value, or the lookup throws.
            int idx = (int)value;
            _descriptor.CurrentDayTimeImage.sprite = _descriptor.DayTimeImages[idx];
        }

        private void HandleOnWeather(EnvironmentParams.TWeather value)
        {
            // The same rule holds for WeatherImages and the weather enum.
            int idx = (int)value;
            _descriptor.CurrentWeatherImage.sprite = _descriptor.WeatherImages[idx];
        }
        
        public override void HideComponent()
        {
            _environmentService.OnEnvConfiguration -= EnvironmentServiceOnOnEnvConfiguration;
        }

    }
}
