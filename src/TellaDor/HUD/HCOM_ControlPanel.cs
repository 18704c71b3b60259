/*
 * Sets up a dashboard background and central panel. It shows the bus or truck panel according to
 * the vehicle's static info. It picks full or basic backgrounds from the dashboard scale setting.
 * Then it swaps day and night backgrounds whenever light keys change on the bus. Visibility is
 * changed through image alpha rather than by deactivating objects, except for the background pair
 * that is not chosen.
 */
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_ControlPanel : AbstractHComponent
    {
        #region Attributes

        [Inject]
        private IDataBusService _dataBusService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private IVehicleDatabaseService _vehicleDatabaseService;

        private HDES_ControlPanel _descriptor;

        private Image _dayBackground;
        private Image _nightBackground; 

        #endregion

        #region Public

        /// <summary>
        /// Panel and background choices run before the light subscriptions, so _dayBackground and
        /// _nightBackground are set before SetBackground can be called from the bus.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ControlPanel)descriptor;
            base.InitializeComponent(screen, descriptor);
            ChooseCentralPanel();
            ChooseBackgroundPanel();

            _dataBusService.SubscribeOnChangeValue(DataBusKey.BeamLights, SetBackground);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, SetBackground);
            _dataBusService.SubscribeOnChangeValue(DataBusKey.PositionLights, SetBackground);
        }

        public override void ShowComponent(object screenData)
        {

        }

        /// <summary>
        /// The VehicleStaticInfo handler is removed under the same CentralPanelBus test that
        /// ChooseCentralPanel used to add it.
        /// </summary>
        private void OnDestroy()
        {
            if (_descriptor.CentralPanelBus != null)
            {
                _dataBusService.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, IsBus);
            }

            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.BeamLights, SetBackground);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, SetBackground);
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.PositionLights, SetBackground);
        }

        /// <summary>
        /// Casts the stored value to T and returns defaultValue only when the key has never been
        /// written.
        /// </summary>
        protected T GetValue<T>(DataBusKey id, T defaultValue)
        {
            return _dataBusService.TryRead(id, out DataBusObject data) ? (T)data.Value : defaultValue;
        }

        #endregion

        /// <summary>
        /// Nothing happens without a bus panel. Otherwise the vehicle with id 0 from the database
        /// is the fallback when no static info has been published yet.
        /// </summary>
        private void ChooseCentralPanel()
        {
            if (_descriptor.CentralPanelBus != null)
            {
                _dataBusService.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, IsBus);

                UserVehicleHelper vehicle = _vehicleDatabaseService.GetById(0);

                IsBus(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue(DataBusKey.VehicleStaticInfo, vehicle)));
            }
        }

        /// <summary>
        /// Values that are not UserVehicleHelper are ignored. A bus shows the bus panel and hides
        /// the truck panel, and anything else does the opposite.
        /// </summary>
        private void IsBus(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is UserVehicleHelper)
            {
                if ((dataBusObject.Value as UserVehicleHelper).IsBus())
                {
                    if (ObjectUtil.IsNotNull(_descriptor.CentralPanelBus))
                    {
                        SetActive(_descriptor.CentralPanelBus, true);
                    }

                    if (ObjectUtil.IsNotNull(_descriptor.CentralPanelTruck))
                    {
                        SetActive(_descriptor.CentralPanelTruck, false);
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_descriptor.CentralPanelBus))
                    {
                        SetActive(_descriptor.CentralPanelBus, false);
                    }

                    if (ObjectUtil.IsNotNull(_descriptor.CentralPanelTruck))
                    {
                        SetActive(_descriptor.CentralPanelTruck, true);
                    }
                }
            }
        }

        private void ChooseBackgroundPanel()
        {
            // Without basic backgrounds only the full ones exist, and the first background update
            // runs before the early return.
            if (_descriptor.DayBasicBackground == null)
            {
                _dayBackground = _descriptor.DayFullBackground;
                _nightBackground = _descriptor.NightFullBackground;
                SetBackground(null);
                return;
            }
            else
            {
                // Example: scale 1 × 1 keeps the full backgrounds and deactivates the basic ones,
                // while 0.8 × 1 uses the basic ones and deactivates the full ones.
                var configResolutionX = _configuration.GetFloatValue("Configuration_DashboardScaleX");
                var configResolutionY = _configuration.GetFloatValue("Configuration_DashboardScaleY");

                if (configResolutionX == 1 && configResolutionY == 1)
                {
                    _dayBackground = _descriptor.DayFullBackground;
                    _nightBackground = _descriptor.NightFullBackground;

                    _descriptor.DayBasicBackground.gameObject.SetActive(false);
                    _descriptor.NightBasicBackground.gameObject.SetActive(false);
                }
                else
                {
                    _dayBackground = _descriptor.DayBasicBackground;
                    _nightBackground = _descriptor.NightBasicBackground;

                    _descriptor.DayFullBackground.gameObject.SetActive(false);
                    _descriptor.NightFullBackground.gameObject.SetActive(false);
                }
            }
            
            SetBackground(null);
        }

        /// <summary>
        /// The argument is ignored, which lets setup call it with null. Night shows when any light
        /// is on, and day shows otherwise.
        /// </summary>
        private void SetBackground(DataBusObject dataBusObject)
        {
            var isAnyLightOn = IsAnyLightOn();

            if (ObjectUtil.IsNotNull(_dayBackground))
            {
                SetActive(_dayBackground, !isAnyLightOn);
            }
            if (ObjectUtil.IsNotNull(_nightBackground))
            {
                SetActive(_nightBackground, isAnyLightOn);
            }
        }

        /// <summary>
        /// Keys that have never been written count as off.
        /// </summary>
        protected bool IsAnyLightOn()
        {
            return TryRead(DataBusKey.PositionLights)
                || TryRead(DataBusKey.BeamLights)
                || TryRead(DataBusKey.FullBeamLights)
                || TryRead(DataBusKey.FrontFogLights)
                || TryRead(DataBusKey.RearFogLights);
        }

        protected bool TryRead(DataBusKey id)
        {
            return _dataBusService.TryRead(id, out DataBusObject data) && (bool)data.Value;
        }

        /// <summary>
        /// Only alpha changes, 1 for shown and 0 for hidden, so the image's object stays active.
        /// </summary>
        public void SetActive(Image sprite, bool set)
        {
            Color color = sprite.color;
            color.a = set ? 1f : 0f;
            sprite.color = color;
        }
    }
}
