/*
 * Drives an observer readout of live vehicle telemetry: automatic gear, manual gear with short and
 * long range arrows, retarder, engine speed and velocity. The component removes itself when the
 * product model has no observer panel. Otherwise Update rewrites every field each frame once the
 * telemetry service is ready and has data. Manual gear decoding also reads the multiplier and
 * low-gear flag from the global telemetry service's vehicle info.
 */
using System;
using TellaDor.Configuration;
using TellaDor.Extensions;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_IG_ObserverPanel : AbstractHComponent
    {
        [Inject] private IConfiguration _configuration;
        [Inject] private ITelemetryService _telemetryService;
        [Inject] private IGlobalTelemetryService _globalTelemetryService;

        private HDES_IG_ObserverPanel observerDescriptor;

        /// <summary>
        /// Set after the first retarder check. Together with _hasRetarder it makes the presence
        /// test run only once, so a vehicle without a retarder skips every later retarder update.
        /// </summary>
        private bool _checkRetarder;
        private bool _hasRetarder;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            if (!_configuration.ProductModel.ProductHasObserverPanel)
            {
                enabled = false;
                Destroy(gameObject);
                return;
            }

            observerDescriptor = descriptor as HDES_IG_ObserverPanel;
        }

        public override void ShowComponent(object screenData)
        {
            if (!_telemetryService.IsServiceReady || !_telemetryService.ExistsTelemetryInfo())
            {
                transform.GetComponent<CanvasGroup>().alpha = 0;
                return;
            }
        }

        void Update()
        {
            if (!_telemetryService.IsServiceReady || !_telemetryService.ExistsTelemetryInfo())
            {
                return;
            }

            SetTelemetry();
        }

        private void SetTelemetry()
        {
            SetGear();
            SetRetarder();
            SetRPM();
            SetVelocity();
        }

        private void SetRPM()
        {
            SetRPM(observerDescriptor.rpm, _telemetryService.GetValue(TelemetryId.RPM));
        }

        private void SetRetarder()
        {
            if (!_hasRetarder && _checkRetarder)
            {
                return;
            }

            if (!_checkRetarder)
            {
                _hasRetarder = _telemetryService.ContainsId(TelemetryId.Retarder);

                observerDescriptor.RetarderCanvas.alpha = _hasRetarder ? 1 : 0;
                observerDescriptor.RetarderText.text = _hasRetarder ? _telemetryService.GetValue(TelemetryId.Retarder).ToString() : string.Empty;
                _checkRetarder = true;
            }
            else
            {
                observerDescriptor.RetarderText.text = _telemetryService.GetValue(TelemetryId.Retarder).ToString();
            }
        }

        private void SetGear()
        {
            SetAutomaticGear(observerDescriptor.gears, (int)_telemetryService.GetValue(TelemetryId.AutomaticGear));
            SetGear(observerDescriptor.littleGear, (int)_telemetryService.GetValue(TelemetryId.GearShift));
        }

        private void SetAutomaticGear(AbstractHComponentDescriptor.LedGearText ledGear, int gear)
        {
            // The integer is shown as the name of the matching GearboxAutomaticGear member, and
            // the range arrows are hidden for this display.
            ledGear.Gear.text = Enum.GetName(typeof(GearboxAutomaticGear), gear);
            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);
            }

            if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
            {
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);
            }
        }

        private void SetGear(AbstractHComponentDescriptor.LedGearText ledGear, int gear)
        {
            // A multiplier of 1 and no low gear are used when there is no vehicle info.
            int currentMultiplier = 1;
            bool logear = false;
            if (ObjectUtil.IsNotNull(_globalTelemetryService.VehicleInfo))
            {
                currentMultiplier = _globalTelemetryService.VehicleInfo.multiplier;
                logear = _globalTelemetryService.VehicleInfo.logear;
            }

            // With multiplier 2, odd gears are short and even gears are long. Gear 3 gives 3 % 2
            // == 1, so realGear is (3 + 1) / 2 = 2 with the short arrow; gear 4 gives 4 / 2 = 2
            // with the long arrow. With multiplier 1 the remainder is always 0, so realGear equals
            // gear.
            var shortOrLongGear = Math.Abs(gear) % currentMultiplier == 1;
            if (currentMultiplier == 1)
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);
            }
            else
            {
                // Both arrows stay off in neutral and in reverse.
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, shortOrLongGear && gear != 0 && !(gear < 0));
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, !shortOrLongGear && gear != 0 && !(gear < 0));
            }

            var realGear = (shortOrLongGear ? gear + 1 : gear) / currentMultiplier;
            if (logear)
            {
                if (gear == 0)
                {
                    ledGear.Gear.text = "0";
                }
                else if (gear < 0)
                {
                    ledGear.Gear.text = "R";
                }
                else
                {
                    // With a low gear, raw gears 1 and 2 read "L" and higher gears shift down by
                    // one: with multiplier 2, gear 3 has realGear 2 and shows "1".
                    ledGear.Gear.text = gear == 1 || gear == 2 ? "L" : (realGear - 1).ToString();
                }
            }
            else
            {
                ledGear.Gear.text = gear < 0 ? "R" : realGear.ToString();
            }
        }

        private void SetVelocity()
        {
            SetKilometersPerHour(observerDescriptor.velocity, _telemetryService.GetValue(TelemetryId.Velocity));
        }

        private void SetKilometersPerHour(AbstractHComponentDescriptor.UnitsDisplay ledKilometer, float kilometer)
        {
            // The value is truncated toward zero, made positive and padded to three digits inside
            // a TextMeshPro monospace tag. For example, -45.7 shows as 045, and a value over 999
            // keeps all its digits.
            ledKilometer.ValueText.text = string.Concat("<mspace=0.47em>", Math.Abs((int)kilometer).ToString("000"), "</mspace>");
        }

        public void SetRPM(AbstractHComponentDescriptor.UnitsDisplay rpmDescriptor, float rpm)
        {
            // Uses the same format with four digits, so 850.9 shows as 0850.
            rpmDescriptor.ValueText.text = string.Concat("<mspace=0.47em>", Math.Abs((int)rpm).ToString("0000"), "</mspace>");
        }
    }
}
