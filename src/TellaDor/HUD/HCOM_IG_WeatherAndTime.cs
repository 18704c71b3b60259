/*
 * Shows weather and time-of-day icons picked from a sprite atlas according to the environment
 * service's current configuration. The atlas is requested right after injection, the icons are set
 * once at initialization and again on every configuration event, and enabling and disabling add
 * and remove that event subscription.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using UnityEngine.U2D;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_WeatherAndTime: AbstractHComponent
    {
        /// <summary>
        /// Set from the request's return value and replaced when the load callback delivers the
        /// atlas.
        /// </summary>
        SpriteAtlas atlas;
        #region injection services
        [Inject]
        IEnvironmentService environmentService;

        #endregion
        [Inject]
        public void PostInject()
        {
            atlas = _guiService.GetSpriteAtlas("HUD_IG_Atlas.spriteatlas", HandleOnAtlasReady);
        }
        private void HandleOnAtlasReady(UnityEngine.Object commonAtlas)
        {
            atlas = (SpriteAtlas)commonAtlas;
        }
        HDES_IG_WeatherAndTime weatherAndTimeDescriptor;
        public override void ShowComponent(object screenData)
        {
        }

        /// <summary>
        /// Applies the current configuration before subscribing, so the icons are right without
        /// waiting for a change.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            weatherAndTimeDescriptor = (HDES_IG_WeatherAndTime)descriptor;
            OnEnvConfiguration(environmentService.EnvironmentConfig);
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
        }

        /// <summary>
        /// Reads sprites from the atlas directly, so the atlas must be set before the first call.
        /// </summary>
        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // Weather values without a case leave the current icon unchanged.
            switch (environmentConfiguration.CurrentWeather)
            {
                case EnvironmentParams.TWeather.CLOUDY:
                    weatherAndTimeDescriptor.weatherIcon.sprite = atlas.GetSprite("IG_CloudsIcon");
                    break;
                case EnvironmentParams.TWeather.HAIL:
                    weatherAndTimeDescriptor.weatherIcon.sprite = atlas.GetSprite("IG_HailIcon");
                    break;
                case EnvironmentParams.TWeather.ICY:
                    weatherAndTimeDescriptor.weatherIcon.sprite = atlas.GetSprite("IG_FrostIcon");
                    break;
                case EnvironmentParams.TWeather.RAINY:
                    weatherAndTimeDescriptor.weatherIcon.sprite = atlas.GetSprite("IG_RainIcon");
                    break;
                case EnvironmentParams.TWeather.SUNNY:
                    weatherAndTimeDescriptor.weatherIcon.sprite = atlas.GetSprite("IG_SunIcon");
                    break;
                case EnvironmentParams.TWeather.SNOW:
                    weatherAndTimeDescriptor.weatherIcon.sprite = atlas.GetSprite("IG_SnowIcon");
                    break;
            }
            // Maps DAY to IG_Hour_1, DAWN to 2, DUSK to 3 and NIGHT to 4; any other value leaves
            // the icon unchanged.
            switch (environmentConfiguration.CurrentDaytime)
            {
                
                case EnvironmentParams.TDaytime.DAWN:
                    weatherAndTimeDescriptor.timeIcon.sprite = atlas.GetSprite("IG_Hour_2");
                    break;
                case EnvironmentParams.TDaytime.DAY:
                    weatherAndTimeDescriptor.timeIcon.sprite = atlas.GetSprite("IG_Hour_1");
                    break;
                case EnvironmentParams.TDaytime.DUSK:
                    weatherAndTimeDescriptor.timeIcon.sprite = atlas.GetSprite("IG_Hour_3");
                    break;
                case EnvironmentParams.TDaytime.NIGHT:
                    weatherAndTimeDescriptor.timeIcon.sprite = atlas.GetSprite("IG_Hour_4");
                    break;
            }
        }

        /// <summary>
        /// Resubscribes and refreshes the icons when enabled again after initialization.
        /// </summary>
        void OnEnable()
        {
            // Before InitializeComponent the descriptor is null and OnEnvConfiguration would
            // dereference it, so an enable before initialization does nothing.
            if (weatherAndTimeDescriptor == null)
                return;
            // Removing before adding keeps the handler from being added twice when
            // InitializeComponent has already subscribed.
            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            OnEnvConfiguration(environmentService.EnvironmentConfig);
        }

        /// <summary>
        /// Unsubscribes on disable; OnEnable subscribes again after a re-enable.
        /// </summary>
        void OnDisable()
        {
            environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        }
    }
}
