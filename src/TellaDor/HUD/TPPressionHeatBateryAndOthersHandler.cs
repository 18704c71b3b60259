/*
 * Drives a HUD panel of warning lamps, two needles and two level bars from data bus values, gated
 * by ignition key and engine state. Bus subscriptions send lamp keys to ApplyOnPanel and level
 * keys to the bar drawers. Oil temperature and brake pressure go to needle coroutines, and
 * ignition, engine and breakdown events go to handlers that update shared flags. _keyState and
 * _isEngineRunning together decide whether lamps show real values, are all lit, or are hidden. The
 * descriptor must be fetched before the other methods run, since they all read it, and the
 * conditional registrations in InitDict, SubscribeToBus and UnsubscribeToBus must stay in step.
 */
using TellaDor.HUD.Utils;
using TellaDor.Systems.Datasource;
using UnityEngine;
using Utils = TellaDor.HUD.Utils.Utils;

namespace TellaDor.HUD
{
	public class TPPressionHeatBateryAndOthersHandler : GenericPanelHandler
	{
		private bool _isEngineRunning;
		/// <summary>
		/// Breakdown flags set by OnVehicleBreakdown; they are kept even while lamps are hidden, so
		/// DisplayIndicators can show them later.
		/// </summary>
		private bool _isMotorFailure = false;
		private bool _isOverHeatedMotor = false;
		private bool _isFuelFailure = false;
		/// <summary>
		/// Last ignition key position read from the bus; it starts at -1, which the handlers treat
		/// as key off, so lamps stay hidden until an ignition event arrives unless the engine is
		/// reported running.
		/// </summary>
		private int _keyState = -1;
		/// <summary>
		/// Component on the same object holding the lamp images, needles and level bars; the
		/// optional members are null-checked before use.
		/// </summary>
		private HDES_TP_PressionHeatBatteryOthers _descPressionHeatBatteryOthers;

		protected override void InitDict()
		{
			base.InitDict();
			AddSprite(DataBusKey.BatteryFailure, _descPressionHeatBatteryOthers.BatteryFailure);
			AddSprite(DataBusKey.OilFailure, _descPressionHeatBatteryOthers.OilFailure);
			AddSprite(DataBusKey.FuelFailure, _descPressionHeatBatteryOthers.FuelFailure);
			AddSprite(DataBusKey.LowCooling, _descPressionHeatBatteryOthers.LowCooling);
			AddSprite(DataBusKey.MotorPreheating, _descPressionHeatBatteryOthers.MotorPreheating);
			// Optional lamps are registered only when present; SubscribeToBus uses the same
			// checks, so ApplyOnPanel only receives keys that have a sprites entry.
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.MotorOilPressure))
				AddSprite(DataBusKey.MotorOilPressure, _descPressionHeatBatteryOthers.MotorOilPressure);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenWheel))
				AddSprite(DataBusKey.BrokenWheel, _descPressionHeatBatteryOthers.BrokenWheel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenRearview))
				AddSprite(DataBusKey.BrokenRearview, _descPressionHeatBatteryOthers.BrokenRearview);
		}

		/// <summary>
		/// The descriptor is fetched before the base call so it is already set if base
		/// initialization reaches the overrides here that read it; InitialState then parks both
		/// needles at zero and clears the level bars.
		/// </summary>
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descPressionHeatBatteryOthers = GetComponent<HDES_TP_PressionHeatBatteryOthers>();
			base.InitializeComponent(screen, descriptor);
			InitialState();
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
			databus.SubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
			databus.SubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
			databus.SubscribeOnChangeValue(DataBusKey.LowCooling, ApplyOnPanel);
			databus.SubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenWheel))
				databus.SubscribeOnChangeValue(DataBusKey.BrokenWheel, ApplyOnPanel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenRearview))
				databus.SubscribeOnChangeValue(DataBusKey.BrokenRearview, ApplyOnPanel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.MotorOilPressure))
				databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
			// Level, engine, ignition and needle keys go to dedicated handlers instead of
			// ApplyOnPanel; Breakdown and MotorOilTem use write subscriptions rather than change
			// subscriptions.
			databus.SubscribeOnChangeValue(DataBusKey.OilLevel, DrawOilLevelBar);
			databus.SubscribeOnChangeValue(DataBusKey.BatteryLevel, DrawBatteryLevelBar);
			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, SimulatedRotation);
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
			databus.SubscribeOnChangeValue(DataBusKey.BrakePressure, IndicatorsAnimationFloat);
			databus.SubscribeOnWriteValue(DataBusKey.MotorOilTem, RefreshMotorOil);
		}

		/// <summary>
		/// Must mirror SubscribeToBus with the same handlers and the same null checks, so each
		/// subscription made there is removed here.
		/// </summary>
		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.OilFailure, ApplyOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.LowCooling, ApplyOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenWheel))
				databus.UnsubscribeOnChangeValue(DataBusKey.BrokenWheel, ApplyOnPanel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenRearview))
				databus.UnsubscribeOnChangeValue(DataBusKey.BrokenRearview, ApplyOnPanel);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.MotorOilPressure))
				databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
			databus.UnsubscribeOnChangeValue(DataBusKey.OilLevel, DrawOilLevelBar);
			databus.UnsubscribeOnChangeValue(DataBusKey.BatteryLevel, DrawBatteryLevelBar);
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, SimulatedRotation);
			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
			databus.UnsubscribeOnChangeValue(DataBusKey.BrakePressure, IndicatorsAnimationFloat);
			databus.UnsubscribeOnWriteValue(DataBusKey.MotorOilTem, RefreshMotorOil);
		}

		protected override void SetInitialValues()
		{
			base.SetInitialValues();
			// A fallback of false means any lamp with no bus value starts off.
			DisplayIndicators(false);
		}

		/// <summary>
		/// Muestra o no todos los indicadores
		/// </summary>
		private void DisplayIndicators(bool state)
		{
			// Each lamp takes its bus value, and state is only the fallback for keys that have no
			// value.
			SetActive(_descPressionHeatBatteryOthers.BatteryFailure, GetValue(DataBusKey.BatteryFailure, state));
			SetActive(_descPressionHeatBatteryOthers.OilFailure, GetValue(DataBusKey.OilFailure, state));
			SetActive(_descPressionHeatBatteryOthers.FuelFailure, GetValue(DataBusKey.FuelFailure, state));
			SetActive(_descPressionHeatBatteryOthers.LowCooling, GetValue(DataBusKey.LowCooling, state));
			SetActive(_descPressionHeatBatteryOthers.MotorPreheating, GetValue(DataBusKey.MotorPreheating, state));
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenWheel))
				SetActive(_descPressionHeatBatteryOthers.BrokenWheel, GetValue(DataBusKey.BrokenWheel, state));
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenRearview))
				SetActive(_descPressionHeatBatteryOthers.BrokenRearview, GetValue(DataBusKey.BrokenRearview, state));
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.MotorOilPressure))
				SetActive(_descPressionHeatBatteryOthers.MotorOilPressure, GetValue(DataBusKey.MotorOilPressure, state));
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.OverHeatedMotor))
				SetActive(_descPressionHeatBatteryOthers.OverHeatedMotor, _isOverHeatedMotor);

			// MotorFailure and the second FuelFailure call come from the breakdown flags, so the
			// FuelFailure lamp ends up following _isFuelFailure rather than the bus value set
			// above.
			SetActive(_descPressionHeatBatteryOthers.MotorFailure, _isMotorFailure);
			SetActive(_descPressionHeatBatteryOthers.FuelFailure, _isFuelFailure);
			// The fallbacks 4 and 5 apply only when the bus holds no level; with no OilLevel
			// value, bars 0 to 3 light, since DrawOilLevelBar lights bar i when the value exceeds
			// i.
			DrawOilLevelBar(new DataBusObject(DataBusKey.OilLevel, GetValue(DataBusKey.OilLevel, 4)));
			DrawBatteryLevelBar(new DataBusObject(DataBusKey.BatteryLevel, GetValue(DataBusKey.BatteryLevel, 5)));
		}

		/// <summary>
		/// Sets every lamp to state regardless of bus values or breakdown flags; it serves the
		/// all-lamps-on test at ignition and switching everything off.
		/// </summary>
		private void ForceDisplayIndicators(bool state)
		{
			SetActive(_descPressionHeatBatteryOthers.BatteryFailure, state);
			SetActive(_descPressionHeatBatteryOthers.OilFailure, state);
			SetActive(_descPressionHeatBatteryOthers.FuelFailure, state);
			SetActive(_descPressionHeatBatteryOthers.LowCooling, state);
			SetActive(_descPressionHeatBatteryOthers.MotorPreheating, state);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenWheel))
				SetActive(_descPressionHeatBatteryOthers.BrokenWheel, state);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BrokenRearview))
				SetActive(_descPressionHeatBatteryOthers.BrokenRearview, state);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.MotorOilPressure))
				SetActive(_descPressionHeatBatteryOthers.MotorOilPressure, state);
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.OverHeatedMotor))
				SetActive(_descPressionHeatBatteryOthers.OverHeatedMotor, state);

			SetActive(_descPressionHeatBatteryOthers.MotorFailure, state);
			SetActive(_descPressionHeatBatteryOthers.FuelFailure, state);
			// The level bars are not forced: a bus value still wins, and 6 or 0 is only the
			// fallback, so with OilLevel at 2, turning everything on still lights just bars 0 and
			// 1.
			DrawOilLevelBar(new DataBusObject(DataBusKey.OilLevel, GetValue(DataBusKey.OilLevel, state ? 6 : 0)));
			DrawBatteryLevelBar(new DataBusObject(DataBusKey.BatteryLevel,GetValue(DataBusKey.BatteryLevel, state ? 6 : 0)));
		}

		/// <summary>
		/// Fija el estado inicial de las agujas del termómetro y el nivel de aceite
		/// </summary>
		private void InitialState()
		{
			// Both needles target 0 through a constant delegate; keepHeatAngleInBounds picks the
			// bounded coroutine for the heat needle, while the bar needle always uses the bounded
			// one.
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.HeatNeedle.Pivot))
				if (vehicleService.StaticInfo.HudData.keepHeatAngleInBounds)
					coroutineService.StartCoroutine(this, SimulatedRotation(_descPressionHeatBatteryOthers.HeatNeedle, () => 0));
				else
					coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descPressionHeatBatteryOthers.HeatNeedle, () => 0));

			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BarNeedle.Pivot))
				coroutineService.StartCoroutine(this,
					SimulatedRotation(_descPressionHeatBatteryOthers.BarNeedle, () => 0));
			// A fallback of 0 leaves the bars and OK logos off when the bus has no level.
			DrawOilLevelBar(new DataBusObject(DataBusKey.OilLevel, GetValue(DataBusKey.OilLevel, 0)));
			DrawBatteryLevelBar(new DataBusObject(DataBusKey.BatteryLevel, GetValue(DataBusKey.BatteryLevel, 0)));
		}

		/// <summary>
		/// Eases the needle from its current angle toward the angle for value, working on the raw
		/// localEulerAngles.z that Unity reports in the 0 to 360 range. The delegate is re-read
		/// every frame, so the target follows live bus changes. The loop ends once the gap is 0.1
		/// or less, and if it starts within that gap, no rotation is set.
		/// </summary>
		private System.Collections.Generic.IEnumerator<float> SimulatedReverseRotation(
			AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
		{
			float currentValue = needle.Pivot.localEulerAngles.z;
			float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
			while (System.Math.Abs(destinationValue - currentValue) > 0.1f)
			{
				destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
				yield return TellaDor.Services.CoroutineUtils.WaitForTheNextFrame();
				// Lerp by NeedleVelocity * deltaTime closes a fixed fraction of the gap per frame:
				// with a factor of 0.1, a 90 degree gap needs about 65 frames to drop under 0.1.
				// Mathf.Lerp clamps the factor to 1, so a large factor jumps straight to the
				// target.
				currentValue = Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime);
				SetRotation(needle.Pivot, currentValue);
			}
		}

		/// <summary>
		/// Same easing as SimulatedReverseRotation, but the current angle, each recomputed target
		/// and each interpolated step pass through KeepAngleInBounds before they are compared and
		/// applied.
		/// </summary>
		private System.Collections.Generic.IEnumerator<float> SimulatedRotation(
			AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
		{
			float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
			float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
			while (System.Math.Abs(destinationValue - currentValue) > 0.1f)
			{
				destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, value)));
				yield return TellaDor.Services.CoroutineUtils.WaitForTheNextFrame();
				currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime));
				SetRotation(needle.Pivot, currentValue);
			}
		}
		
		protected override void ApplyOnPanel(DataBusObject dataBusObject)
		{
			// Lamps show bus values when the engine runs, or when the key is at 0 with the engine
			// off; key -1 or 1 with the engine off hides every image registered for the key.
			if (_isEngineRunning || (_keyState ==0 && !_isEngineRunning))
			{
				base.ApplyOnPanel(dataBusObject);
			}
			else
			{
				// sprites must hold an entry for every key routed here, which the matching
				// InitDict registrations provide.
				foreach (var image in sprites[dataBusObject.Id])
				{
					SetActive(image, false);
				}
			}
		}
		
		private void OnVehicleBreakdown(DataBusObject dataBusObject)
		{
			// Values of any other type are ignored.
			if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
			{
				bool value = ((VehicleDynamics.Breakdown.Breakdown) dataBusObject.Value).IsBrokenDown;
				// An overheating breakdown sets both flags, so clearing it also clears
				// _isMotorFailure; other breakdown ids change no flag but still refresh the lamps
				// below.
				if (((VehicleDynamics.Breakdown.Breakdown) dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.EngineFailure)
					_isMotorFailure = value;
				else if (((VehicleDynamics.Breakdown.Breakdown) dataBusObject.Value).Id ==
				         VehicleDynamics.Breakdown.Id.Overheating)
				{
					_isOverHeatedMotor = value;
					_isMotorFailure = value;
				}
				else if (((VehicleDynamics.Breakdown.Breakdown) dataBusObject.Value).Id ==
				         VehicleDynamics.Breakdown.Id.NoFuel)
				    _isFuelFailure = value;
				
				// Same gate as ApplyOnPanel; when it is closed, the flags are only stored, and
				// DisplayIndicators shows them on the next engine change or after the ignition
				// test.
				if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
				{
					SetActive(_descPressionHeatBatteryOthers.MotorFailure, _isMotorFailure);
					if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.OverHeatedMotor))
						SetActive(_descPressionHeatBatteryOthers.OverHeatedMotor, _isOverHeatedMotor);
					SetActive(_descPressionHeatBatteryOthers.FuelFailure, _isFuelFailure);
				}
			}
		}
		
		private void RefreshMotorOil(DataBusObject dataBusObject)
		{
			if(ObjectUtil.IsNull(_descPressionHeatBatteryOthers.HeatNeedle.Pivot))return;
			// Temperature updates move the heat needle only while the engine runs and the key is
			// not -1; the incoming object is not read, because the coroutine pulls MotorOilTem
			// through NeedleValueFor every frame.
			if (_isEngineRunning && _keyState >= 0)
			{
				if (vehicleService.StaticInfo.HudData.keepHeatAngleInBounds)
					coroutineService.StartCoroutine(this, SimulatedRotation(_descPressionHeatBatteryOthers.HeatNeedle, () => NeedleValueFor(DataBusKey.MotorOilTem)));
				else
					coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descPressionHeatBatteryOthers.HeatNeedle, () => NeedleValueFor(DataBusKey.MotorOilTem)));
			}
		}

		private void IndicatorsAnimationFloat(DataBusObject dataBusObject)
		{
			// Brake pressure drives the bar needle under the same engine and key gate as
			// RefreshMotorOil, always through the bounded rotation.
			if(ObjectUtil.IsNull(_descPressionHeatBatteryOthers.BarNeedle.Pivot))return;
			if (_isEngineRunning && _keyState >= 0)
			    coroutineService.StartCoroutine(this,SimulatedRotation(_descPressionHeatBatteryOthers.BarNeedle, () => NeedleValueFor(DataBusKey.BrakePressure)));
		}
		
		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			// The ignition value must be a boxed int, since unboxing any other type throws.
			_keyState = (int)dataBusObject.Value;
			// Key 0 with the engine off starts a two-second all-lamps test; key -1 turns
			// everything off; other positions are only stored.
			if (_keyState == 0 && !_isEngineRunning)
			{
				coroutineService.StartCoroutine(this, InitialAnimation(2));
			}
			else if (_keyState == -1)
				ForceDisplayIndicators(false);
		}
		
		private System.Collections.Generic.IEnumerator<float> InitialAnimation(float seconds)
		{
			ForceDisplayIndicators(true);
			yield return TellaDor.Services.CoroutineUtils.WaitForSeconds(seconds);
			// The key may have gone to -1 during the wait, which already switched everything off;
			// this check keeps the lamps from reappearing then.
			if (_keyState != -1)
				DisplayIndicators(false);
		}

		/// <summary>
		/// Handles EngineRunning, whose value must be a bool. With the key at -1 and the engine
		/// off, the needles return to zero and all lamps go dark. Otherwise the needles return to
		/// zero when the engine is off or follow the bus when it is on, and then the lamps show bus
		/// values and breakdown flags.
		/// </summary>
		private void SimulatedRotation(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool)dataBusObject.Value;		
			if (_keyState == -1 && !_isEngineRunning)
			{
				InitialState();
				ForceDisplayIndicators(false);
				return;
			}
			if (!_isEngineRunning)
				InitialState();
			else
				SetDefaultValues();

			// InitialState drew the bars with a fallback of 0, but this redraw uses fallbacks of 4
			// and 5, so with no level values on the bus the bars end up lit.
			DisplayIndicators(false);
		}

		/// <summary>
		/// Establece los valores por defecto de cada aguja cuando el coche se enciende
		/// </summary>
		private void SetDefaultValues()
		{
			// Unlike InitialState, the needles follow live MotorOilTem and BrakePressure values
			// instead of a constant 0.
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.HeatNeedle.Pivot))
				if (vehicleService.StaticInfo.HudData.keepHeatAngleInBounds)
					coroutineService.StartCoroutine(this,SimulatedRotation(_descPressionHeatBatteryOthers.HeatNeedle, () => NeedleValueFor(DataBusKey.MotorOilTem)));
				else
					coroutineService.StartCoroutine(this,SimulatedReverseRotation(_descPressionHeatBatteryOthers.HeatNeedle, () => NeedleValueFor(DataBusKey.MotorOilTem)));

			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BarNeedle.Pivot))
				coroutineService.StartCoroutine(this,SimulatedRotation(_descPressionHeatBatteryOthers.BarNeedle, () => NeedleValueFor(DataBusKey.BrakePressure)));

			DrawOilLevelBar(new DataBusObject(DataBusKey.OilLevel, GetValue(DataBusKey.OilLevel, 4)));
			DrawBatteryLevelBar(new DataBusObject(DataBusKey.BatteryLevel, GetValue(DataBusKey.BatteryLevel, 5)));
		}

		/// <summary>
		/// Métodos que controlan el dibujo de las barras del nivel de aceite y nivel de batería
		/// </summary>
		private void DrawOilLevelBar(DataBusObject dataBusObject)
		{
			// The value must be a boxed int. A level of 3 with six bars lights bars 0 to 2; 0 or a
			// negative level turns the logo and all bars off; a level above the bar count lights
			// them all.
			var value = (int)dataBusObject.Value;
			
			// Dibuja el logo de aceite OK
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.OilOkLogo))
				SetActive(_descPressionHeatBatteryOthers.OilOkLogo, value > 0);	
			// Activa/desactiva las barras de nivel de aceite
			for (int i = 0; i < _descPressionHeatBatteryOthers.OilOKLevel.Length; i++)
				SetActive(_descPressionHeatBatteryOthers.OilOKLevel[i], value > i);
		}

		private void DrawBatteryLevelBar(DataBusObject dataBusObject)
		{
			// Same rule as DrawOilLevelBar, applied to BatteryOkLogo and BatteryOkLevel.
			var value = (int)dataBusObject.Value;
			
			// Dibuja el logo de batería OK
			if (ObjectUtil.IsNotNull(_descPressionHeatBatteryOthers.BatteryOkLogo))
				SetActive(_descPressionHeatBatteryOthers.BatteryOkLogo, value > 0);	
			// Activa/desactiva las barras de nivel de batería
			for (int i = 0; i < _descPressionHeatBatteryOthers.BatteryOkLevel.Length; i++)
				SetActive(_descPressionHeatBatteryOthers.BatteryOkLevel[i], value > i);
		}
	}
}
