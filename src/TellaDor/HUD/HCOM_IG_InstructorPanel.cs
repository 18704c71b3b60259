/*
 * Mirrors data bus values onto the instructor panel: the automatic gear name, the manual gear
 * number with short or long arrows, the handbrake icon and the speed. Each callback stores its
 * value and redraws its display, and an engine change redraws all three, because each is blanked
 * or hidden while the engine is off. Current bus values are read once at initialization so the
 * panel is right before any change arrives.
 */
using VehicleDatabase;
using System;
using UnityEngine;
using Zenject;
using TellaDor.Services;


namespace TellaDor.HUD
{  
    public class HCOM_IG_InstructorPanel  : AbstractHComponent
    {
        [Inject]
        protected IDataBusService databus;

        private HDES_IG_InstructorPanel instructorDescriptor;

        /// <summary>
        /// Latest values received from the bus, kept so a redraw on an engine change can use them.
        /// </summary>
        private int _gear;
        private int _automaticGear;
        private bool _isEngineRunning;
        private bool _isHandBrake;
        private float _velocity;

        /// <summary>
        /// Subscribes before seeding, then reads engine state first so the later setters draw with
        /// the real engine state; keys not yet on the bus fall back to the zero defaults.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            instructorDescriptor = descriptor as HDES_IG_InstructorPanel;

            databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, SetHandBrake);
            databus.SubscribeOnChangeValue(DataBusKey.Velocity, SetVelocity);
            databus.SubscribeOnChangeValue(DataBusKey.Gear, SetGear);

            _isHandBrake = false;
            _isEngineRunning = false;
            _automaticGear = 0;
            _gear = 0;
            _velocity = 0f;
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, GetValue(DataBusKey.EngineRunning, _isEngineRunning)));
            SetGear(new DataBusObject(DataBusKey.AutomaticGear, GetValue(DataBusKey.AutomaticGear, _automaticGear)));
            SetGear(new DataBusObject(DataBusKey.Gear, GetValue(DataBusKey.Gear, _gear)));
            SetHandBrake(new DataBusObject(DataBusKey.HandBrake, GetValue(DataBusKey.HandBrake, _isHandBrake)));
            SetVelocity(new DataBusObject(DataBusKey.Velocity, GetValue(DataBusKey.Velocity, _velocity)));
        }

        public override void ShowComponent(object screenData)
        {

        }

        /// <summary>
        /// Removes the five subscriptions made in InitializeComponent.
        /// </summary>
        void OnDisable()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, SetHandBrake);
            databus.UnsubscribeOnChangeValue(DataBusKey.Velocity, SetVelocity);
            databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetGear);
        }


        #region HandBrake
        private void SetHandBrake(DataBusObject dataBusObject)
        {
            // Non-bool values are ignored, but the icon is still refreshed.
            if (dataBusObject.Value is Boolean)
            {
                _isHandBrake = (Boolean)dataBusObject.Value;
            }
            SetHandBrake();
        }

        private void SetHandBrake()
        {
            if (_isEngineRunning)
            {
                HUDTools.SetActive(instructorDescriptor.handBrake.gameObject, _isHandBrake);
            }
            else
            {
                HUDTools.SetActive(instructorDescriptor.handBrake.gameObject, false);
            }
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            // The value must be a boxed bool, otherwise the cast throws.
            _isEngineRunning = (bool)dataBusObject.Value;
            SetGear();
            SetHandBrake();
            SetVelocity();
        }
        #endregion

        #region Gear
        void SetGear(DataBusObject data)
        {
            // Both gear keys share this handler; the message Id selects which field is updated,
            // and the value must be a boxed int.
            _automaticGear = data.Id.Equals(DataBusKey.AutomaticGear) ? (int)data.Value : _automaticGear;
            _gear = data.Id.Equals(DataBusKey.Gear) ? (int)data.Value : _gear;
            SetGear();
        }

        void SetGear()
        {
            if (_isEngineRunning)
            {
                SetAutomaticGear(instructorDescriptor.gears);
                SetGear(instructorDescriptor.littleGear,_gear);
            }
            else
            {
                ShutOffGear(instructorDescriptor.gears);
                ShutOffGear(instructorDescriptor.littleGear);
            }
        }

        private void SetAutomaticGear(AbstractHComponentDescriptor.LedGearTMPText ledGear)
        {
            ledGear.Gear.text = Enum.GetName(typeof (VehicleDynamics.GearboxAutomaticGear), _automaticGear);
        }

        private void SetGear(AbstractHComponentDescriptor.LedGearTMPText ledGear, int gear)
        {
            int multiplier = databus.Read<UserVehicleHelper>(DataBusKey.VehicleStaticInfo).HudData.multiplier;
            // With multiplier 2, gear 3 gives 3 % 2 == 1, a short gear, and gear 4 a long one;
            // with multiplier 1 no gear is short, and a zero multiplier makes the modulo throw.
            bool isShortGear = Math.Abs(gear)%multiplier == 1;
            if(multiplier == 1)
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);
            }
            else
            {
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, isShortGear && gear != 0 && !(gear < 0));
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, !isShortGear && gear != 0 && !(gear < 0));
            }

            // Short gears round up so pairs share a number: with multiplier 2, gear 3 gives
            // (3+1)/2 = 2 with the short arrow and gear 4 gives 4/2 = 2 with the long arrow, while
            // gear 0 shows 0 with both arrows hidden.
            var seatGear = (isShortGear ? gear + 1 : gear)/multiplier;
            seatGear = (gear < 0) ? 9 : seatGear;

            // Negative gears hide both arrows and leave the text as it was.
            if (gear >= 0)
            {
                ledGear.Gear.text = seatGear.ToString();
            }

        }
        
        private void ShutOffGear(AbstractHComponentDescriptor.LedGearTMPText ledGear)
        {
            if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
                HUDTools.SetActive(ledGear.LongGearArrow.gameObject, false);
            if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
                HUDTools.SetActive(ledGear.ShortGearArrow.gameObject, false);
            ledGear.Gear.text = string.Empty;
        }

        /// <summary>
        /// Returns the stored bus value cast to T, or the default when the key has not been written
        /// yet; a stored value of another type makes the cast throw.
        /// </summary>
        private T GetValue<T>(DataBusKey id, T defaultValue)
        {
            DataBusObject workValueObject;
            if (!databus.TryRead(id, out workValueObject))
            {
                return defaultValue;
            }
            return (T) workValueObject.Value;
        }
        #endregion

        #region Velocity

        private void SetVelocity(DataBusObject data)
        {
            _velocity = data.Id.Equals(DataBusKey.Velocity) ? (float)data.Value : _velocity;
            SetVelocity();
        }

        private void SetVelocity()
        {
            if (_isEngineRunning)
            {
                SetKilometersPerHour(instructorDescriptor.velocity, _velocity);
            }
            else
            {
                ShutOffKilometer(instructorDescriptor.velocity);
            }
        }

        private void SetKilometersPerHour(AbstractHComponentDescriptor.UnitsDisplay ledKilometer, float kilometer)
        {
            // The int cast truncates toward zero before the absolute value, so -12.7 shows 12;
            // mspace gives the digits a fixed width.
            ledKilometer.ValueText.text = "<mspace=0.47em>" + Math.Abs((int)kilometer).ToString() + "</mspace>";
        }

        private void ShutOffKilometer(AbstractHComponentDescriptor.UnitsDisplay ledKilometer)
        {
            ledKilometer.ValueText.text = string.Empty;
        }
        #endregion
    }
}
