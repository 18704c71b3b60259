/*
 * Drives the HUD gear indicator from data-bus values: transmission type, gear numbers,
 * preselection, shifting and ignition/engine state each land in a field, and every change funnels
 * into the parameterless SetGear, which redraws the big and little gear readouts and the mode
 * letter. The readout is shown only while the engine runs or the key is in positions 0 or 1;
 * otherwise everything is blanked. Two coroutines run alongside: Flicker blinks the preselected
 * sequential gear on the little readout, and GearModeFlicker blinks the automatic gear letter
 * while the gearbox reports temporal mode. Both are stopped through the stored handles.
 */
namespace TellaDor.HUD
{
	using TellaDor.DataBus;
	using TellaDor.Services;
	using UnityEngine;
	using VehicleDatabase;
	using VehicleDynamics;
	using Zenject;

	public class TPGearHandler : GenericPanelHandler
	{
		#region Variables

		private bool _isAutomatic;
		private bool _isManual;
		private bool _isPreselectedGear;
		/// <summary>
		/// While true, redraws skip the gear digits, so the last shown value stays until shifting
		/// ends.
		/// </summary>
		private bool _isGearboxShifting;
		private int _gear;
		private int _gearInSecuencial;
		private int _automaticGear;
		/// <summary>
		/// Set by Flicker when it starts and cleared wherever it is stopped, so a second Flicker
		/// coroutine is not started on top of a running one.
		/// </summary>
		private bool _isFlickering;
		private bool _isEngineRunning;
		/// <summary>
		/// True when the key was turned to position 0 or 1 with the engine off, which lets the gear
		/// readout show before the engine starts.
		/// </summary>
		private bool _isStartPositionKey;
		private HDES_TP_Gear _descGear;

		/// <summary>
		/// Handle of the running Flicker coroutine, needed to stop it.
		/// </summary>
		System.Collections.Generic.IEnumerator<float> coroutine;
		/// <summary>
		/// Handle of the running GearModeFlicker coroutine.
		/// </summary>
		System.Collections.Generic.IEnumerator<float> gearModeCoroutine;

		private IGearbox _gearboxController;
		private IVehicleService _vehicleService;
		#endregion

		#region Inject
		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			// The gearbox is fetched only in the vehicle-ready callback, so _gearboxController
			// stays null until that callback runs.
			_vehicleService.SubscribeVehicleReady(OnServiceReady);
		}

		private void OnServiceReady()
		{
			_gearboxController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
		}
		#endregion
		/// <summary>
		/// Get any necessary component or element.
		/// </summary>
		/// <param name="screen">Screen reference.</param>
		/// <param name="descriptor">Component descriptor.</param>
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descGear = GetComponent<HDES_TP_Gear>();
			base.InitializeComponent(screen, descriptor);
		}

		/// <summary>
		/// Initializes component properties.
		/// </summary>
		protected override void SetInitialValues()
		{
			// Pulls current bus values, or the given defaults, through the same handlers that
			// serve live updates, so the first draw matches the bus state.
			base.SetInitialValues();

			//First we need to know when the engine is runninng.
			IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));

			//Fetch the vehicle and set the gear information
			UserVehicleHelper userVehicle = vehicledb.GetById(0);

			SetVehicleType(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue(DataBusKey.VehicleStaticInfo, userVehicle)));
			SetTransmision(new DataBusObject(DataBusKey.IsManual, GetValue(DataBusKey.IsManual, false)));
			SetTransmision(new DataBusObject(DataBusKey.IsAutomatic, GetValue(DataBusKey.IsAutomatic, false)));
			SetGear(new DataBusObject(DataBusKey.Gear, GetValue(DataBusKey.Gear, 0)));
			SetGear(new DataBusObject(DataBusKey.GearInSecuencial, GetValue(DataBusKey.GearInSecuencial, 0)));
			SetPreselectedGear(new DataBusObject(DataBusKey.IsPreselectedGear, GetValue(DataBusKey.IsPreselectedGear, false)));
			SetGear(new DataBusObject(DataBusKey.AutomaticGear, GetValue(DataBusKey.AutomaticGear, (int)GearboxAutomaticGear.D)));
			SetGear(new DataBusObject(DataBusKey.IsGearboxShifting, GetValue(DataBusKey.IsGearboxShifting, false)));
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.IsAutomatic, SetTransmision);
			databus.SubscribeOnChangeValue(DataBusKey.IsManual, SetTransmision);
			databus.SubscribeOnChangeValue(DataBusKey.Gear, SetGear);
			databus.SubscribeOnChangeValue(DataBusKey.GearInSecuencial, SetGear);
			databus.SubscribeOnChangeValue(DataBusKey.IsPreselectedGear, SetPreselectedGear);
			databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
			databus.SubscribeOnChangeValue(DataBusKey.IsGearboxShifting, SetGear);
			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleType);
		}

		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.IsAutomatic, SetTransmision);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsManual, SetTransmision);
			databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetGear);
			databus.UnsubscribeOnChangeValue(DataBusKey.GearInSecuencial, SetGear);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsPreselectedGear, SetPreselectedGear);
			databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
			databus.UnsubscribeOnChangeValue(DataBusKey.IsGearboxShifting, SetGear);
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleType);
		}

		private void SetVehicleType(DataBusObject dataBusObject)
		{
			if (dataBusObject.Value is UserVehicleHelper)
			{
				UserVehicleHelper _vehicle = (UserVehicleHelper)dataBusObject.Value;
			}
		}

		private void SetPreselectedGear(DataBusObject data)
		{
			// One handler shape serves several keys: only the field matching the incoming key
			// changes and the others keep their value.
			_isPreselectedGear = data.Id.Equals(DataBusKey.IsPreselectedGear) ? (bool)data.Value : _isPreselectedGear;
		}

		/// <summary>
		/// Sets the whole animation at the start, including car status, etc.
		/// </summary>
		/// <param name="dataBusObject">Data bus object.</param>
		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			int start = (int)dataBusObject.Value;

			// Key value 0 or 1 with the engine off marks the start position; -1 clears it; any
			// other value, or 0/1 with the engine running, leaves the flag unchanged.
			if (start == 0 || start == 1)
			{
				if(!_isEngineRunning)
				{
					_isStartPositionKey = true;
				}
			}
			else  if(start == -1)
			{
				_isStartPositionKey = false;
			}
			SetGear();
		}
		

		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool)dataBusObject.Value;
			SetGear();
		}

		private void SetGear(DataBusObject data)
		{
			// Each bus key updates only its own field, so AutomaticGear, Gear, GearInSecuencial
			// and IsGearboxShifting can share this handler before the full redraw.
			_gear = data.Id.Equals(DataBusKey.Gear) ? (int)data.Value : _gear;
			_gearInSecuencial = data.Id.Equals(DataBusKey.GearInSecuencial) ? (int)data.Value : _gearInSecuencial;
			_automaticGear = data.Id.Equals(DataBusKey.AutomaticGear) ? (int)data.Value : _automaticGear;
			_isGearboxShifting = data.Id.Equals(DataBusKey.IsGearboxShifting) ? (bool)data.Value : _isGearboxShifting;

			SetGear();
		}

		private void SetTransmision(DataBusObject data)
		{
			_isAutomatic = data.Id.Equals(DataBusKey.IsAutomatic) ? (bool)data.Value : _isAutomatic;

			// Only stores the flags; the readout picks up the new transmission type on the next
			// redraw.
			_isManual = data.Id.Equals(DataBusKey.IsManual) ? (bool)data.Value : _isManual;
		}

		/// <summary>
		/// Sets the properties of the gear and the letters that have transmission column
		/// </summary>
		private void SetGear()
		{
			// Visibility gate: the readout shows only with the engine running or the key in the
			// start position, else the final branch blanks everything.
			if (_isEngineRunning || _isStartPositionKey)
			{

				// Automatic takes priority when both flags are set: the big readout shows the
				// automatic gear letter, the little readout shows _gear, and any preselection
				// blink is stopped.
				if (_isAutomatic)
				{
					if (_isFlickering)
					{
						coroutineService.StopCoroutine(this, coroutine);
						_isFlickering = false;
					}

					if (ObjectUtil.IsNotNull(_descGear.Mode))
					{
						_descGear.Mode.text = "A";
					}


					if (!_isGearboxShifting)
					{
						SetAutomaticGear(_descGear.BigGears);
						SetGear(_descGear.LittleGears, _gear);
					}
				}
				else if (_isManual)
				{

					// In manual mode a preselected gear makes the little readout blink
					// _gearInSecuencial; without preselection the little readout is blanked.
					if (_isPreselectedGear)
					{
						if (!_isFlickering)
						{
							coroutine = coroutineService.StartCoroutine(this, Flicker(0.5f));
						}
					}
					else
					{
						if (_isFlickering)
						{
							coroutineService.StopCoroutine(this, coroutine);
							_isFlickering = false;
						}

						ShutOffGear(_descGear.LittleGears);
					}

					if (!_isGearboxShifting)
					{
						SetGear(_descGear.BigGears, _gear);
					}

					if (ObjectUtil.IsNotNull(_descGear.Mode))
					{
						_descGear.Mode.text = "M";
					}
				}
				else
				{
					if (_isFlickering)
					{
						coroutineService.StopCoroutine(this, coroutine);
						_isFlickering = false;
					}

					ShutOffGear(_descGear.BigGears);
					ShutOffGear(_descGear.LittleGears);

					if (ObjectUtil.IsNotNull(_descGear.Mode))
					{
						_descGear.Mode.text = "";
					}

				}
			}
			else
			{
				if (_isFlickering)
				{
					coroutineService.StopCoroutine(this, coroutine);
					_isFlickering = false;
				}

				// Also ends the temporal-mode blink so it does not redraw the letter on a
				// switched-off panel.
				if (_gearboxController.IsTemporalMode && ObjectUtil.IsNotNull(gearModeCoroutine))
				{
					coroutineService.StopCoroutine(this, gearModeCoroutine);
				}

				ShutOffGear(_descGear.BigGears);
				ShutOffGear(_descGear.LittleGears);
				if (ObjectUtil.IsNotNull(_descGear.Mode))
				{
					_descGear.Mode.text = "";
				}
			}
		}

		private void SetAutomaticGear(AbstractHComponentDescriptor.LedGearText ledGear)
		{
			if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
			{
				SetActive(ledGear.ShortGearArrow, false);
			}

			if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
			{
				SetActive(ledGear.LongGearArrow, false);
			}

			if (ObjectUtil.IsNotNull(_descGear.BigGears.Gear))
			{

				// In temporal mode the letter blinks through GearModeFlicker, restarted on every
				// redraw so only one copy runs; otherwise the enum name of _automaticGear is
				// written directly.
				if (_gearboxController.IsTemporalMode)
				{
					if (ObjectUtil.IsNotNull(gearModeCoroutine))
					{
						coroutineService.StopCoroutine(this, gearModeCoroutine);
					}

					gearModeCoroutine = coroutineService.StartCoroutine(this, GearModeFlicker(0.5f));
				}
				else
				{
					_descGear.BigGears.Gear.text = ((GearboxAutomaticGear)_automaticGear).ToString();
				}
			}
		}

		private void SetGear(AbstractHComponentDescriptor.LedGearText ledGear, int gear)
		{
			if (ObjectUtil.IsNull(ledGear.Gear))
			{
				return;
			}

			UserVehicleHelper userVehicle = databus.Read<UserVehicleHelper>(DataBusKey.VehicleStaticInfo);
			// The multiplier groups raw gear numbers into displayed gears, with short and long
			// arrows telling the two halves apart.
			int _gearMultiplier = userVehicle.HudData.multiplier;

			// Example with multiplier 2: gear 3 gives 3 % 2 == 1, so it is short and shows (3+1)/2
			// = 2; gear 4 is long and shows 4/2 = 2. With multiplier 1 the remainder is never 1,
			// so every gear shows as itself and both arrows stay off.
			bool isShortGear = (System.Math.Abs(gear) % _gearMultiplier == 1);
			if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow) && ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
			{

				if (_gearMultiplier == 1)
				{
					SetActive(ledGear.ShortGearArrow, false);
					SetActive(ledGear.LongGearArrow, false);
				}
				else
				{
					// Arrows light only for forward gears; neutral (0) and reverse (negative)
					// switch both off.
					SetActive(ledGear.ShortGearArrow, isShortGear && gear != 0 && !(gear < 0));
					SetActive(ledGear.LongGearArrow, !isShortGear && gear != 0 && !(gear < 0));

				}
			}

			int gearToShow = (isShortGear) ? (gear + 1) / _gearMultiplier : (gear + 0) / _gearMultiplier;

			// Negative gears in automatic mode show nothing here, since the big readout already
			// shows the automatic letter.
			if (_isAutomatic && gear < 0)
			{
				ledGear.Gear.text = "";
			}
			else
			{
				if (userVehicle.HudData.logear)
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
						// Low-gear layout: gears 1 and 2 show "L" and higher gears shift down by
						// one, e.g. multiplier 2 and gear 5 gives (5+1)/2 − 1 = 2.
						ledGear.Gear.text = (gear == 1 || gear == 2) ? "L" : (gearToShow - 1).ToString();
					}
				}
				else
				{
					ledGear.Gear.text = (gear < 0) ? "R" : gearToShow.ToString();
				}
			}
		}

		/// <summary>
		/// Blanks one readout: both arrows off and empty text.
		/// </summary>
		private void ShutOffGear(AbstractHComponentDescriptor.LedGearText ledGear)
		{
			if (ObjectUtil.IsNotNull(ledGear.ShortGearArrow))
			{
				SetActive(ledGear.ShortGearArrow, false);
			}

			if (ObjectUtil.IsNotNull(ledGear.LongGearArrow))
			{
				SetActive(ledGear.LongGearArrow, false);
			}

			if (ObjectUtil.IsNotNull(ledGear.Gear))
			{
				ledGear.Gear.text = "";
			}
		}

		/// <summary>
		/// Endless half-on/half-off cycle; it ends only when a redraw stops it through the stored
		/// handle.
		/// </summary>
		System.Collections.Generic.IEnumerator<float> Flicker(float seconds)
		{
			_isFlickering = true;
			while (true)
			{
				// Rechecked each cycle so a cleared preselection leaves the readout dark even
				// before the coroutine is stopped.
				if (_isPreselectedGear)
				{
					SetGear(_descGear.LittleGears, _gearInSecuencial);
				}

				yield return CoroutineUtils.WaitForSeconds(seconds);

				ShutOffGear(_descGear.LittleGears);

				yield return CoroutineUtils.WaitForSeconds(seconds);
			}
		}
		/// <summary>
		/// Holds the current letter for one interval, then blinks it blank and back until the
		/// gearbox leaves temporal mode, leaving the letter visible when it ends.
		/// </summary>
		System.Collections.Generic.IEnumerator<float> GearModeFlicker(float seconds)
		{
			yield return CoroutineUtils.WaitForSeconds(seconds);
			_descGear.BigGears.Gear.text = ((GearboxAutomaticGear)_automaticGear).ToString();

			yield return CoroutineUtils.WaitForSeconds(seconds);

			while (_gearboxController.IsTemporalMode)
			{
				_descGear.BigGears.Gear.text = "";

				yield return CoroutineUtils.WaitForSeconds(seconds);

				_descGear.BigGears.Gear.text = ((GearboxAutomaticGear)_automaticGear).ToString();

				yield return CoroutineUtils.WaitForSeconds(seconds);
			}
		}
	}
}
