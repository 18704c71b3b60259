/*
 * Drives the cargo-fill and unloaded-material readouts of a vehicle HUD panel from data-bus
 * values, drawing each number by showing one digit image per column. The descriptor's vehicle type
 * picks the handler set: loader, dumper or backhoe loader. InitializeComponent subscribes those
 * handlers and then paints the current bus values through the same handlers, so the first frame
 * matches what later change notifications would draw. Subscriptions are dropped on disable and
 * restored on enable. Every number ends in DrawPercent or DrawMaterialUnloaded, which split an
 * integer into decimal digits and turn on the matching image in each column.
 */
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
	public class HCOM_IG_LoadPanel : AbstractHComponent
	{
		[Inject]
		protected IDataBusService databus;

		[Inject]
		protected IVehicleService vehicleService;

		/// <summary>
		/// Cast copy of the descriptor passed to InitializeComponent; it stays null until then,
		/// which OnEnable uses to skip subscribing before initialization.
		/// </summary>
		private HDES_IG_LoadPanel _descLoadPanel;

		/// <summary>
		/// Subscribing first and drawing second means a bus change arriving after this call still
		/// reaches a registered handler.
		/// </summary>
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			base.InitializeComponent(screen, descriptor);
			_descLoadPanel = (HDES_IG_LoadPanel)descriptor;
			SubscribeToBus();
			SetInitialValues();
		}

		public override void ShowComponent(object screenData)
		{
		}

		/// <summary>
		/// Reads the bus's current value for a key, or returns the default when the bus holds none.
		/// The value must be boxed as exactly T, because the cast is an unboxing cast.
		/// </summary>
		private T GetValue<T>(DataBusKey id, T defaultValue)
		{
			if (databus.TryRead(id, out var data))
			{
				return (T)data.Value;
			}
			return defaultValue;
		}

		/// <summary>
		/// Wraps each current value (or 0 when missing) in a DataBusObject so the change handlers
		/// can paint the starting state without a separate drawing path.
		/// </summary>
		private void SetInitialValues()
		{
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsLoader)
			{
				DrawLoaderCargoPercent(new DataBusObject(DataBusKey.CargoFillRate, GetValue(DataBusKey.CargoFillRate, 0f)));
				DrawSandUnloadedOnDumperWithLoader(new DataBusObject(DataBusKey.SandUnloadedOnDumper, GetValue(DataBusKey.SandUnloadedOnDumper, 0f)));
				DrawRocksUnloadedOnDumper(new DataBusObject(DataBusKey.RocksUnloadedOnDumper, GetValue(DataBusKey.RocksUnloadedOnDumper, 0f)));
				DrawSandUnloadedOnGround(new DataBusObject(DataBusKey.SandUnloadedOnGround, GetValue(DataBusKey.SandUnloadedOnGround, 0f)));
				DrawRocksUnloadedOnGround(new DataBusObject(DataBusKey.RocksUnloadedOnGround, GetValue(DataBusKey.RocksUnloadedOnGround, 0f)));
			}
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsDumper)
			{
				DrawDumperCargoPercent(new DataBusObject(DataBusKey.CargoFillRate, GetValue(DataBusKey.CargoFillRate, 0f)));
				DrawMaterialUnloadedOnCrusher(new DataBusObject(DataBusKey.MaterialUnloadedOnCrusher, GetValue(DataBusKey.MaterialUnloadedOnCrusher, 0f)));
			}
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsBackhoeLoader)
			{
				DrawBackhoeLoaderCargoPercent(new DataBusObject(DataBusKey.CargoFillRate, GetValue(DataBusKey.CargoFillRate, 0f)));
				DrawSandUnloadedOnDumperWithBackhoeLoader(new DataBusObject(DataBusKey.SandUnloadedOnDumper, GetValue(DataBusKey.SandUnloadedOnDumper, 0f)));
			}
		}

		/// <summary>
		/// The handler set must match UnsubscribeToBus key for key and delegate for delegate, or a
		/// handler stays attached after disable.
		/// </summary>
		private void SubscribeToBus()
		{
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsLoader)
			{
				databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawLoaderCargoPercent);
				databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumperWithLoader);
				databus.SubscribeOnChangeValue(DataBusKey.RocksUnloadedOnDumper, DrawRocksUnloadedOnDumper);
				databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGround);
				databus.SubscribeOnChangeValue(DataBusKey.RocksUnloadedOnGround, DrawRocksUnloadedOnGround);
			}
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsDumper)
			{
				databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawDumperCargoPercent);
				databus.SubscribeOnChangeValue(DataBusKey.MaterialUnloadedOnCrusher, DrawMaterialUnloadedOnCrusher);
			}
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsBackhoeLoader)
			{
				databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawBackhoeLoaderCargoPercent);
				databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumperWithBackhoeLoader);
				databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGroundWithBackhoeLoader);
			}
		}

		private void UnsubscribeToBus()
		{
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsLoader)
			{
				databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawLoaderCargoPercent);
				databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumperWithLoader);
				databus.UnsubscribeOnChangeValue(DataBusKey.RocksUnloadedOnDumper, DrawRocksUnloadedOnDumper);
				databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGround);
				databus.UnsubscribeOnChangeValue(DataBusKey.RocksUnloadedOnGround, DrawRocksUnloadedOnGround);
			}
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsDumper)
			{
				databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawDumperCargoPercent);
				databus.UnsubscribeOnChangeValue(DataBusKey.MaterialUnloadedOnCrusher, DrawMaterialUnloadedOnCrusher);
			}
			if (_descLoadPanel.Vehicle == HDES_IG_LoadPanel.VehicleType.IsBackhoeLoader)
			{
				databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, DrawBackhoeLoaderCargoPercent);
				databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnDumper, DrawSandUnloadedOnDumperWithBackhoeLoader);
				databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, DrawSandUnloadedOnGroundWithBackhoeLoader);
			}
		}

		/// <summary>
		/// Hides or shows one digit by setting only the Text's alpha to 0 or 1; the object itself
		/// stays active.
		/// </summary>
		public void SetActive(UnityEngine.UI.Text number, bool set)
		{
			Color color = number.color;
			color.a = (set ? 1f : 0f);
			number.color = color;
		}

		/// <summary>
		/// Treats the value as a fraction, scales it to a whole percent and pads it to three
		/// digits. For example 0.457 gives 45 and "045": the unit column lights index 5, the tens
		/// column index 4, and the hundreds column stays hidden because 45 &lt; 100.
		/// </summary>
		public void DrawPercent(DataBusObject dataBusObject, AbstractHComponentDescriptor.Percent numbers)
		{
			// FloorToInt truncates, so 0.999 shows 99, not 100.
			int num = Mathf.FloorToInt((float)dataBusObject.Value * 100f);
			int.TryParse(num.ToString("000").Substring(2, 1), out var result);
			// Each column is an array of Text objects indexed by digit; exactly the one whose
			// index equals the digit becomes visible.
			for (int i = 0; i < numbers.NumbersUnit.Length; i++)
			{
				SetActive(numbers.NumbersUnit[i], i == result);
			}
			int.TryParse(num.ToString("000").Substring(1, 1), out result);
			for (int j = 0; j < numbers.NumbersTen.Length; j++)
			{
				// Leading zeros are suppressed: below 10 the whole tens column is hidden rather
				// than showing a 0.
				if (num >= 10)
				{
					SetActive(numbers.NumbersTen[j], j == result);
				}
				else
				{
					SetActive(numbers.NumbersTen[j], set: false);
				}
			}
			int.TryParse(num.ToString("000").Substring(0, 1), out result);
			for (int k = 0; k < numbers.NumbersHundred.Length; k++)
			{
				if (num >= 100)
				{
					SetActive(numbers.NumbersHundred[k], k == result);
				}
				else
				{
					SetActive(numbers.NumbersHundred[k], set: false);
				}
			}
		}

		public void DrawLoaderCargoPercent(DataBusObject dataBusObject)
		{
			DrawPercent(dataBusObject, _descLoadPanel.LoaderInGamePanel.LoaderCargoPercent);
		}

		public void DrawDumperCargoPercent(DataBusObject dataBusObject)
		{
			DrawPercent(dataBusObject, _descLoadPanel.DumperInGamePanel.DumperCargoPercent);
		}

		public void DrawBackhoeLoaderCargoPercent(DataBusObject dataBusObject)
		{
			DrawPercent(dataBusObject, _descLoadPanel.BackhoeLoaderInGamePanel.BackhoeLoaderCargoPercent);
		}

		/// <summary>
		/// Scales the value by multiplier, rounds it and pads to four digits, lighting one image
		/// per column as DrawPercent does. The multiplier also keeps columns visible: with
		/// multiplier 10, a value of 0.4 gives 4 and "0004", and the tens column still shows its 0,
		/// so the readout reads "04".
		/// </summary>
		public void DrawMaterialUnloaded(DataBusObject dataBusObject, AbstractHComponentDescriptor.TonsCargo numbers, int multiplier = 1)
		{
			// RoundToInt rounds to nearest, so 3.46 with multiplier 10 gives 35, unlike the
			// flooring in DrawPercent.
			int num = Mathf.RoundToInt((float)dataBusObject.Value * multiplier);
			int.TryParse(num.ToString("0000").Substring(3, 1), out var result);
			for (int i = 0; i < numbers.NumbersUnit.Length; i++)
			{
				SetActive(numbers.NumbersUnit[i], i == result);
			}
			int.TryParse(num.ToString("0000").Substring(2, 1), out result);
			for (int j = 0; j < numbers.NumbersTen.Length; j++)
			{
				// Leading-zero suppression applies only when the multiplier is below the column's
				// weight; a multiplier of 10 forces tens on, 100 forces hundreds on.
				if (num >= 10 || multiplier >= 10)
				{
					SetActive(numbers.NumbersTen[j], j == result);
				}
				else
				{
					SetActive(numbers.NumbersTen[j], set: false);
				}
			}
			int.TryParse(num.ToString("0000").Substring(1, 1), out result);
			for (int k = 0; k < numbers.NumbersHundred.Length; k++)
			{
				if (num >= 100 || multiplier >= 100)
				{
					SetActive(numbers.NumbersHundred[k], k == result);
				}
				else
				{
					SetActive(numbers.NumbersHundred[k], set: false);
				}
			}
			// Thousands column, the leftmost of the four padded digits.
			int.TryParse(num.ToString("0000").Substring(0, 1), out result);
			for (int l = 0; l < numbers.NumbersUnitThousand.Length; l++)
			{
				if (num >= 1000 || multiplier >= 1000)
				{
					SetActive(numbers.NumbersUnitThousand[l], l == result);
				}
				else
				{
					SetActive(numbers.NumbersUnitThousand[l], set: false);
				}
			}
		}

		public void DrawSandUnloadedOnDumperWithLoader(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.LoaderInGamePanel.SandUnloadedOnDumper);
		}

		/// <summary>
		/// Backhoe-loader readouts use multiplier 10, so the value is drawn ten times larger with
		/// the tens column always shown.
		/// </summary>
		public void DrawSandUnloadedOnDumperWithBackhoeLoader(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.BackhoeLoaderInGamePanel.SandUnloadedOnDumper, 10);
		}

		public void DrawSandUnloadedOnGroundWithBackhoeLoader(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.BackhoeLoaderInGamePanel.SandUnloadedOnGround, 10);
		}

		public void DrawRocksUnloadedOnDumper(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.LoaderInGamePanel.RocksUnloadedOnDumper);
		}

		public void DrawSandUnloadedOnGround(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.LoaderInGamePanel.SandUnloadedOnGround);
		}

		public void DrawRocksUnloadedOnGround(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.LoaderInGamePanel.RocksUnloadedOnGround);
		}

		public void DrawMaterialUnloadedOnCrusher(DataBusObject dataBusObject)
		{
			DrawMaterialUnloaded(dataBusObject, _descLoadPanel.DumperInGamePanel.MaterialUnloadedOnCrusher);
		}

		/// <summary>
		/// Subscribes again when an initialized panel is enabled after being disabled.
		/// </summary>
		private void OnEnable()
		{
			if (_descLoadPanel == null)
				return;
			UnsubscribeToBus();
			SubscribeToBus();
		}

		/// <summary>
		/// Unsubscribes on disable; OnEnable subscribes again after a re-enable.
		/// </summary>
		private void OnDisable()
		{
			UnsubscribeToBus();
		}
	}
}
