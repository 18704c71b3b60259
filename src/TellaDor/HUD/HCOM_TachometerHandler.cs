/*
 * Tachometer gauge: it plugs the RPM settings into the dashboard base and drives the needle from
 * the RPM value. When the descriptor asks for them, it also lays three chained colored arcs
 * (green, orange, red) along the dial. The arcs are positioned with _sectorAngle, so they can be
 * built only after base initialization has created the labels.
 */
using System;
using Types;
using VehicleDynamics;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_TachometerHandler : HCOM_DashboardHandler
    {

        private HDES_Tachometer _tachometerDescriptor;
        private RPMSerializedSettings.Settings _tacometerSettings;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _tachometerDescriptor = (HDES_Tachometer) descriptor;
            _dashboardDescriptor = _tachometerDescriptor;
            _targetKey = DriverTargetService.TargetKey.Tachometer;

            base.InitializeComponent(screen, descriptor);
            _tachometerDescriptor._unitsText.text = $"rpm{System.Environment.NewLine}x{_dashboardSettings.TextPercentage}";

            if(_tachometerDescriptor._hasCircles)
                CreateRPMLabels();
        }
        
        public override void ShowComponent(object screenData)
        {
        }

        protected override void GetSerializedSetting()
        {
            _tacometerSettings = vehicleService.StaticInfo.MotorVehicle.SerializedSettings.RPMSettings;
            _dashboardSettings = _tacometerSettings;
            base.GetSerializedSetting();
        }

        protected override void OverwriteAndRegisterNeedle(AbstractHComponentDescriptor.Needle needle)
        {
            _needleHandler.RegisterNeedleInBounds(needle, () => _needleHandler.NeedleValueFor(DataBusKey.RPM));
        }
        
        /// <summary>
        /// Each arc starts where the previous one ends. With _sectorAngle 30 (240 degrees over 0 to
        /// 8000), green from 2000 starts 60 degrees past zero, and orange at 5000 gives green a
        /// fill of 90/360 = 0.25. Red runs on to ValueMax.
        /// </summary>
        private void CreateRPMLabels()
        {
            float targetActualValueG = _tacometerSettings.OriginGreenRange / _percentage;
            float targetActualValueO = _tacometerSettings.OriginOrangeRange / _percentage;
            float targetActualValueR = _tacometerSettings.OriginRedRange / _percentage;
            float targetActualValueLimit = _tacometerSettings.ValueMax / _percentage;
            
            float actualSector = _sectorAngle * targetActualValueG;
            Vector3 rotation = _tachometerDescriptor._circleGTransform.eulerAngles;
            rotation.z = _tacometerSettings.ZeroValueAngle + 90 - actualSector;
            _tachometerDescriptor._circleGTransform.SetPositionAndRotation(_tachometerDescriptor._circleGTransform.position, Quaternion.Euler(rotation));
            actualSector = _sectorAngle * (targetActualValueO - targetActualValueG);
            _tachometerDescriptor._circleGTransform.GetComponent<Image>().fillAmount = actualSector / 360f;

            rotation.z = rotation.z - actualSector;
            _tachometerDescriptor._circleOTransform.SetPositionAndRotation(_tachometerDescriptor._circleOTransform.position, Quaternion.Euler(rotation));
            actualSector = _sectorAngle * (targetActualValueR - targetActualValueO);
            _tachometerDescriptor._circleOTransform.GetComponent<Image>().fillAmount = actualSector / 360f;

            rotation.z = rotation.z - actualSector;
            _tachometerDescriptor._circleRTransform.SetPositionAndRotation(_tachometerDescriptor._circleRTransform.position, Quaternion.Euler(rotation));
            actualSector = _sectorAngle * (targetActualValueLimit - targetActualValueR);
            _tachometerDescriptor._circleRTransform.GetComponent<Image>().fillAmount = actualSector / 360f;
        }
    }
}
