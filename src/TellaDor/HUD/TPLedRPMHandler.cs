/*
 * Drives a four-digit LED tachometer where each digit is a row of objects and the one whose index
 * equals the digit is lit. Leaving ignition key state -1 starts a two-second lamp test with every
 * LED on, after which the current RPM is drawn; returning to -1 switches everything off and stops
 * the test. RPM digits are drawn only while the key is in state 0 or 1 and the test is not
 * running, and the display is refreshed when the engine starts.
 */
namespace TellaDor.HUD
{
	using System.Collections;
	using TellaDor.DataBus;
	using UnityEngine;
	using Zenject;
	using VehicleDynamics;

	public class TPLedRPMHandler : GenericPanelHandler
	{

		private IEngine engine;
		private HDES_TP_LedRPM _descLedRPM;
		/// <summary>
		/// Suppresses RPM drawing while the lamp test holds every LED on.
		/// </summary>
		private bool _isInitialAnimation;

		/// <summary>
		/// Starts at -1, the off state, so the first key change away from -1 triggers the lamp
		/// test.
		/// </summary>
		private int _keyState = -1;
		bool _isEngineRunning;

		/// <summary>
		/// Get any necessary component or element.
		/// </summary>
		/// <param name="screen">Screen reference.</param>
		/// <param name="descriptor">Component descriptor.</param>
		public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
		{
			_descLedRPM = GetComponent<HDES_TP_LedRPM>();

			engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

			base.InitializeComponent(screen, descriptor);
		}

		protected override void SubscribeToBus()
		{
			base.SubscribeToBus();
			databus.SubscribeOnChangeValue(DataBusKey.RPM, RPMDisplayBehaviour);
			databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
		}
		protected override void UnsubscribeToBus()
		{
			base.UnsubscribeToBus();
			databus.UnsubscribeOnChangeValue(DataBusKey.RPM, RPMDisplayBehaviour);
			databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
			databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
		}

		protected override void SetInitialValues()
		{
			base.SetInitialValues();
			EnableLed(false);
		}

		/// <summary>
		/// Sets the whole animation at the start, including car status, etc.
		/// </summary>
		/// <param name="dataBusObject">Data bus object.</param>
		private void IndicatorsAnimation(DataBusObject dataBusObject)
		{
			// Only transitions matter: -1 to any other value starts the test, any value back to -1
			// ends it; changes between non-off values just store the new state.
			if (_keyState == -1)
			{
				_keyState = (int)dataBusObject.Value;
				if (_keyState != -1)
				{
					// Started by name so StopCoroutine("InitialAnimation") can end it; 2f is
					// passed as the test duration in seconds.
					StartCoroutine("InitialAnimation", 2f);
				}
			}
			else if (_keyState != -1)
			{
				_keyState = (int)dataBusObject.Value;
				if (_keyState == -1)
				{
					EnableLed(false);
					StopCoroutine("InitialAnimation");
					_isInitialAnimation = false;
				}
			}
		}

		IEnumerator InitialAnimation(float seconds)
		{
			_isInitialAnimation = true;
			EnableLed(true);
			yield return new WaitForSeconds(seconds);
			_isInitialAnimation = false;
			// Redraws from the current bus RPM because updates that arrived during the test were
			// skipped.
			RPMDisplayBehaviour(new DataBusObject(DataBusKey.RPM, GetValue(DataBusKey.RPM, 0f)));
		}
		public void RPMDisplayBehaviour(DataBusObject dataBusObject)
		{
			float rpm = (float)dataBusObject.Value;
			int intConvert;
			// Zero-padded to four digits, e.g. 850 becomes "0850": thousands 0, hundreds 8, tens
			// 5, units 0, each lighting the LED with that index in its row.
			string rpmString = rpm.ToString("0000");

			if (_keyState == 0 || _keyState == 1)
			{
				if (!_isInitialAnimation)
				{
					for (int n = 0; n < _descLedRPM.Tachometer.NumbersUnit.Length; n++)
					{
						int.TryParse(rpmString.Substring(3, 1), out intConvert);
						SetActive(_descLedRPM.Tachometer.NumbersUnit[n], (n == intConvert));
					}
					for (int n = 0; n < _descLedRPM.Tachometer.NumbersTen.Length; n++)
					{
						int.TryParse(rpmString.Substring(2, 1), out intConvert);
						SetActive(_descLedRPM.Tachometer.NumbersTen[n], (n == intConvert));
					}
					for (int n = 0; n < _descLedRPM.Tachometer.NumbersHundred.Length; n++)
					{
						int.TryParse(rpmString.Substring(1, 1), out intConvert);
						SetActive(_descLedRPM.Tachometer.NumbersHundred[n], (n == intConvert));
					}
					for (int n = 0; n < _descLedRPM.Tachometer.NumbersUnitThousand.Length; n++)
					{
						int.TryParse(rpmString.Substring(0, 1), out intConvert);
						SetActive(_descLedRPM.Tachometer.NumbersUnitThousand[n], (n == intConvert));
					}
				}
			}
		}

		/// <summary>
		/// Sets every digit LED, the point and the RPM indicator to the same state; used for the
		/// lamp test and for switching off.
		/// </summary>
		private void EnableLed(bool state)
		{
			for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnit.Length; i++)
			{
				SetActive(_descLedRPM.Tachometer.NumbersUnit[i], state);
			}
			for (int i = 0; i < _descLedRPM.Tachometer.NumbersTen.Length; i++)
			{
				SetActive(_descLedRPM.Tachometer.NumbersTen[i], state);
			}
			for (int i = 0; i < _descLedRPM.Tachometer.NumbersHundred.Length; i++)
			{
				SetActive(_descLedRPM.Tachometer.NumbersHundred[i], state);
			}
			for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnitThousand.Length; i++)
			{
				SetActive(_descLedRPM.Tachometer.NumbersUnitThousand[i], state);
			}

			SetActive(_descLedRPM.Tachometer.Point, state);
			SetActive(_descLedRPM.Tachometer.RPMIndicator, state);
		}

		private void IsEngineRunning(DataBusObject dataBusObject)
		{
			_isEngineRunning = (bool)dataBusObject.Value;

			if (_isEngineRunning)
			{	
				// Refreshes the digits on engine start since no RPM change may arrive right away.
				RPMDisplayBehaviour(new DataBusObject(DataBusKey.RPM, GetValue(DataBusKey.RPM, 0f)));
			}
		}
	}
}
