/*
 * Speedometer gauge: it supplies the speed settings and its descriptor to the shared dashboard
 * base and drives the needle from the data bus Velocity value.
 */
using Types;
using VehicleDynamics;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_SpeedometerHandler : HCOM_DashboardHandler
    {
        private HDES_Speedometer _speedOMeter;
        private SpeedSerializedSettings.Settings _speedSettings;

        /// <summary>
        /// The descriptor and target key must be set before base initialization, which reads both.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _speedOMeter = (HDES_Speedometer) descriptor;
            _dashboardDescriptor = _speedOMeter;
            _targetKey = DriverTargetService.TargetKey.Speedometer;
            
            base.InitializeComponent(screen, descriptor);
        }

        public override void ShowComponent(object screenData)
        {
        }

        protected override void GetSerializedSetting()
        {
            _speedSettings = vehicleService.StaticInfo.MotorVehicle.SerializedSettings.SpeedSettings;
            _dashboardSettings = _speedSettings;
            
            base.GetSerializedSetting();
            
            // When a target band is shown, the dial scale is capped at 140 even if the settings
            // allow more.
            if(_dashboardDescriptor._hasTarget && _dashboardSettings.ValueMax>140)
                _valueMax = 140;
        }

        protected override void OverwriteAndRegisterNeedle(AbstractHComponentDescriptor.Needle needle)
        {
            // Uses the unfolded coroutine, whose angles are not wrapped into ±180.
            _needleHandler.RegisterNeedleInBounds(needle, () => _needleHandler.NeedleValueFor(DataBusKey.Velocity));
        }
    }
}
