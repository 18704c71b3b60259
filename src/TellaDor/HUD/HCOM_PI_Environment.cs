/*
 * Instructor panel for the simulated environment: daytime, weather and precipitation intensity.
 * InitializeComponent works out from the product configuration which weathers exist, decides from
 * that whether the intensity row applies, and hides unavailable weather buttons. It then mirrors
 * the environment service's current state into the buttons and subscribes to configuration changes
 * and network errors. Later changes arrive through OnEnvironmentConfigurationChange, and an
 * ENVIRONMENT network error re-applies the service's current configuration. OnEnable and OnDisable
 * renew and drop the two subscriptions, and ShowComponent removes the intensity row when no
 * weather that uses it is configured.
 */
using System.Linq;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_Environment : InstructorHComponent
    {
        private HDES_PI_Environment _environmentDescriptor;

        [Inject]
        private TellaDor.Services.EnvironmentService.IEnvironmentService environmentService;

        [Inject]
        private INetworkMessageService networkMessageService;

        [Inject]
        private TellaDor.Configuration.IConfiguration _configutation;

        /// <summary>
        /// One flag per weather, set in CheckItemsAvailability; each is true when that weather's
        /// enum name appears in ProductWeathers.
        /// </summary>
        private bool _containsRainy;
        private bool _containsCloudy;
        private bool _containsSunny;
        private bool _containsIcy;
        private bool _containsHail;
        private bool _containsSnow;

        /// <summary>
        /// True when rainy, snow or hail is configured. When false, the intensity row is destroyed
        /// on show and intensity updates are skipped.
        /// </summary>
        private bool _availableIntensityCategory;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            // Unity compares a destroyed object equal to null, so once the row is gone later shows
            // skip the removal.
            if (!_availableIntensityCategory && _environmentDescriptor.LowIntensityButton != null)
                RemoveIntensityCategory();
        }

        void RemoveIntensityCategory()
        {
            // The row is taken as the great-grandparent of LowIntensityButton, so this depends on
            // the hierarchy depth. Deactivating hides the row at once, because Destroy only takes
            // effect later in the frame.
            _environmentDescriptor.LowIntensityButton.transform.parent.parent.parent.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(_environmentDescriptor.LowIntensityButton.transform.parent.parent.parent.gameObject);
        }

        /// <summary>
        /// Order matters here. CheckIntensityCategoryAvailability reads the flags that
        /// CheckItemsAvailability sets, and FilterItems uses those flags before the Set calls push
        /// the service's current daytime, weather and intensity into the view. OnEnable removes the
        /// subscriptions added here before re-adding them, so they are not doubled.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _environmentDescriptor = (HDES_PI_Environment)descriptor;

            CheckItemsAvailability();
            CheckIntensityCategoryAvailability();
            FilterItems();

            SetDaytime(environmentService.EnvironmentConfig.CurrentDaytime);
            SetWeather(environmentService.EnvironmentConfig.CurrentWeather);
            SetIntensity(environmentService.EnvironmentConfig.CurrentIntensity);
            
            environmentService.OnEnvConfiguration += OnEnvironmentConfigurationChange;
            networkMessageService.onNetError += RestoreCurrentState;
        }

        private void FilterItems()
        {
            // Hides the parent of each weather toggle, not only the toggle, so a weather that is
            // not configured leaves no visible slot.
            _environmentDescriptor.SunnyButton.component.transform.parent.gameObject.SetActive(_containsSunny);
            _environmentDescriptor.CloudyButton.component.transform.parent.gameObject.SetActive(_containsCloudy);
            _environmentDescriptor.RainyButton.component.transform.parent.gameObject.SetActive(_containsRainy);
            _environmentDescriptor.FrozenButton.component.transform.parent.gameObject.SetActive(_containsIcy);
            _environmentDescriptor.HailButton.component.transform.parent.gameObject.SetActive(_containsHail);
            _environmentDescriptor.SnowButton.component.transform.parent.gameObject.SetActive(_containsSnow);
        }

        private void CheckItemsAvailability()
        {
            // Matching is by exact enum name; for example, "RAINY" must appear in ProductWeathers
            // for the rainy button to stay visible.
            _containsRainy = _configutation.ProductWeathers.Contains(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY.ToString());
            _containsCloudy = _configutation.ProductWeathers.Contains(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.CLOUDY.ToString());
            _containsSunny = _configutation.ProductWeathers.Contains(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.SUNNY.ToString());
            _containsIcy = _configutation.ProductWeathers.Contains(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.ICY.ToString());
            _containsHail = _configutation.ProductWeathers.Contains(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.HAIL.ToString());
            _containsSnow = _configutation.ProductWeathers.Contains(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.SNOW.ToString());
        }

        private void CheckIntensityCategoryAvailability()
        {
            // Only these three weathers make the intensity row available.
            _availableIntensityCategory = _containsRainy || _containsSnow || _containsHail;
        }

        void RestoreCurrentState(NetError obj)
        {
            // Only ENVIRONMENT errors trigger a restore, which resets the buttons from the
            // service's stored configuration.
            if (obj.Equals(NetError.ENVIRONMENT))
                OnEnvironmentConfigurationChange(environmentService.EnvironmentConfig);
        }

        void OnEnvironmentConfigurationChange(TellaDor.Services.EnvironmentService.IEnvironmentConfiguration environmentConfiguration)
        {
            SetDaytime(environmentConfiguration.CurrentDaytime);
            SetWeather(environmentConfiguration.CurrentWeather);

            // When the intensity category is unavailable, its buttons may already have been
            // destroyed by RemoveIntensityCategory, so they are not touched.
            if(_availableIntensityCategory)
                SetIntensity(environmentConfiguration.CurrentIntensity);
        }
        /// <summary>
        /// Only switches the matching toggle on; other toggles are not turned off here. An unlisted
        /// value changes nothing, and DUSK maps to SunsetButton.
        /// </summary>
        void SetDaytime(TellaDor.Services.EnvironmentService.EnvironmentParams.TDaytime daytime)
        {
            switch (daytime)
            {
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TDaytime.DAWN:
                    (_environmentDescriptor.DawnButton as Toggle).isOn = true;
                    break;

                case TellaDor.Services.EnvironmentService.EnvironmentParams.TDaytime.DAY:
                    (_environmentDescriptor.DayButton as Toggle).isOn = true;
                    break;

                case TellaDor.Services.EnvironmentService.EnvironmentParams.TDaytime.DUSK:
                    (_environmentDescriptor.SunsetButton as Toggle).isOn = true;
                    break;

                case TellaDor.Services.EnvironmentService.EnvironmentParams.TDaytime.NIGHT:
                    (_environmentDescriptor.NightButton as Toggle).isOn = true;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Weather buttons hold their Toggle in a component field, unlike the daytime buttons,
        /// which are cast directly. The hidden buttons of unconfigured weathers can still be
        /// switched on here.
        /// </summary>
        void SetWeather(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather weather)
        {
            switch (weather)
            {
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.SUNNY:
                    (_environmentDescriptor.SunnyButton.component as Toggle).isOn = true;
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.CLOUDY:
                    (_environmentDescriptor.CloudyButton.component as Toggle).isOn = true;
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY:
                    (_environmentDescriptor.RainyButton.component as Toggle).isOn = true;
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.ICY:
                    (_environmentDescriptor.FrozenButton.component as Toggle).isOn = true;
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.HAIL:
                    (_environmentDescriptor.HailButton.component as Toggle).isOn = true;
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.SNOW:
                    (_environmentDescriptor.SnowButton.component as Toggle).isOn = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Intensity uses visual activation rather than toggles: NONE dims all three, and each
        /// other value lights exactly one.
        /// </summary>
        void SetIntensity(TellaDor.Services.EnvironmentService.EnvironmentParams.TIntensity intensity)
        {
            switch (intensity)
            {
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TIntensity.NONE:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, false);
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TIntensity.LOW:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, true);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, false);
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TIntensity.MODERATE:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, true);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, false);
                    break;
                case TellaDor.Services.EnvironmentService.EnvironmentParams.TIntensity.HIGH:
                    ToggleVisualActivation(_environmentDescriptor.LowIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.ModerateIntensityButton, false);
                    ToggleVisualActivation(_environmentDescriptor.HighIntensityButton, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Renews the two subscriptions when an initialized panel is shown again after being disabled.
        /// </summary>
        private void OnEnable()
        {
            // Before InitializeComponent runs, the descriptor is null and nothing has been
            // subscribed; the first subscriptions come from InitializeComponent.
            if (_environmentDescriptor == null)
                return;

            // Removing first keeps the add from doubling the handlers if InitializeComponent
            // already subscribed during this enable; removing a handler that is not attached does
            // nothing.
            environmentService.OnEnvConfiguration -= OnEnvironmentConfigurationChange;
            networkMessageService.onNetError -= RestoreCurrentState;
            environmentService.OnEnvConfiguration += OnEnvironmentConfigurationChange;
            networkMessageService.onNetError += RestoreCurrentState;
        }

        private void OnDisable()
        {
            // Drops both subscriptions so a disabled panel stops reacting to configuration changes
            // and network errors.
            environmentService.OnEnvConfiguration -= OnEnvironmentConfigurationChange;
            networkMessageService.onNetError -= RestoreCurrentState;
        }
    }
}
