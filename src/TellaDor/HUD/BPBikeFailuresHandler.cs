/*
 * Drives a bike dashboard's fuel-failure, engine-failure and neutral lamps and its gear readout
 * from data-bus values and breakdown events. The ignition controller and gearbox are fetched only
 * when the vehicle service reports ready, and most handlers here read them. Turning the key on
 * with the engine stopped runs a timed lamp test: it lights every lamp and shows "N", then settles
 * into the real state. Engine stop and a blocked ignition hide the gear readout.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
  public class BPBikeFailuresHandler : GenericPanelHandler
  {
    private VehicleDynamics.IVehicle vehicle;

    /// <summary>
    /// Length in seconds of the key-on lamp test. InitialAnimation adds up Time.deltaTime until it
    /// reaches this value, or stops sooner if the ignition becomes blocked.
    /// </summary>
    private float _soundTime = 3.56f;

    bool _isEngineRunning;

    private bool _isMotorFailure;
    private bool _isFuelFailure;
    /// <summary>
    /// True from a key-on with the engine stopped until key-off. It lets lamps and the gear readout
    /// show without the engine running.
    /// </summary>
    private bool _isContact;
    /// <summary>
    /// Last gear value received while the gearbox wasn't shifting; 0 lights the neutral lamp.
    /// </summary>
    private int _gear;
    /// <summary>
    /// True only while the lamp test runs. It makes SetGear show "N" whatever the gear.
    /// </summary>
    private bool _flagContact;

    protected HDES_BP_BikeFailures _descFailures;
    private VehicleDynamics.IIgnitionController ignitionController;
    private VehicleDynamics.IGearbox gearboxController;
    private IEnumerator<float> _initialAnimation;

    /// <summary>
    /// The breakdown subscription is made here, not in SubscribeToBus. SetGear(true) hides the gear
    /// readout. Because force short-circuits its condition, the ignition controller is not read,
    /// and it stays unset until the vehicle is ready.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descFailures = GetComponent<HDES_BP_BikeFailures>();
      vehicleService.SubscribeVehicleReady(onServiceReady);
      if (ObjectUtil.IsNotNull(databus))
      {
        databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
      }
      SetGear(true);
      base.InitializeComponent(screen, descriptor);
    }
    private void onServiceReady()
    {
      vehicle = vehicleService.MainVehicle.Dynamics;
      ignitionController = vehicle.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
      gearboxController = vehicle.GetInteriorComponent<VehicleDynamics.IGearbox>();
    }
    protected override void SubscribeToBus()
    {
      base.SubscribeToBus();
      databus.SubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
      databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
      databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.SubscribeOnChangeValue(DataBusKey.Gear, SetGear);
    }

    protected override void UnsubscribeToBus()
    {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnChangeValue(DataBusKey.FuelFailure, ApplyOnPanel);
      databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
      databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetGear);
    }
    protected override void SetInitialValues()
    {
      base.SetInitialValues();
      DisplayIndicators(false);
    }
    private void DisplayIndicators(bool state)
    {
      SetActive(_descFailures.FuelFailure, _isFuelFailure);
      SetActive(_descFailures.MotorFailure, _isMotorFailure);
      // The neutral lamp needs gear 0, the engine running or key contact, and an unblocked
      // ignition. The blocked check runs only when the first two hold.
      SetActive(_descFailures.Neutral, _gear == 0 && (_isEngineRunning || _isContact) && !ignitionController.IsBlocked);
    }

    /// <summary>
    /// Sets all three lamps to state. When switching off, it also refreshes the readout through
    /// SetGear(false), which hides it unless the engine runs or there is contact and the ignition
    /// isn't blocked.
    /// </summary>
    private void ForceDisplayIndicators(bool state)
    {
      SetActive(_descFailures.FuelFailure, state);
      SetActive(_descFailures.MotorFailure, state);
      SetActive(_descFailures.Neutral, state);
      if (!state)
      {
        SetGear(false);
      }
    }

    protected override void ApplyOnPanel(DataBusObject dataBusObject)
    {
      // With the engine stopped, every image registered for this key in sprites is hidden instead
      // of the base class applying the value.
      if (_isEngineRunning)
      {
        base.ApplyOnPanel(dataBusObject);
      }
      else
      {
        foreach (var img in sprites[dataBusObject.Id])
        {
          SetActive(img, false);
        }
      }
    }
    private void OnVehicleBreakdown(DataBusObject dataBusObject)
    {
      // Other payload types are ignored. A breakdown whose Id is neither EngineFailure nor NoFuel
      // leaves both flags as they are but still refreshes both lamps.
      if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
      {
        Boolean brokeDown = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
        
        if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.EngineFailure)
        {
          _isMotorFailure = brokeDown;
        }
        else if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.NoFuel)
        {
          _isFuelFailure = brokeDown;
        }
        // The flags are always stored, but the lamps show only with contact or a running engine. A
        // failure reported with the key off appears when DisplayIndicators next runs, for example
        // at the end of the lamp test.
        if (_isContact || _isEngineRunning)
        {
          SetActive(_descFailures.MotorFailure, _isMotorFailure);
          SetActive(_descFailures.FuelFailure, _isFuelFailure);
        }
        else
        {
          SetActive(_descFailures.MotorFailure, false);
          SetActive(_descFailures.FuelFailure, false);
        }
      }
    }

    private void SetGear(DataBusObject data)
    {
      // Values that arrive mid-shift are dropped and _gear keeps the previous gear. The unboxing
      // cast below needs the bus to hold an int.
      if (gearboxController.IsShifting())
      {
        return;
      }
      _gear = (int)data.Value;
      SetGear();
    }

    private void SetGear(bool force = false)
    {
      // && binds tighter than ||, so the readout is hidden when forced, when neither engine nor
      // contact is on, or when the ignition is blocked. Example: engine off, contact on, not
      // blocked gives a shown readout.
      if (force || ((!_isEngineRunning) && (!_isContact) || ignitionController.IsBlocked))
      {
        SetActive(_descFailures.GearsText, false);
        SetActive(_descFailures.Neutral, false);
      }
      else
      {
        _descFailures.GearsText.text = _gear.ToString();
        SetActive(_descFailures.GearsText, true);
        // This is the same as gear 0 or _flagContact. During the lamp test "N" replaces the digit
        // written just above, and neutral lights even in gear.
        if ((_gear == 0) || ((_gear != 0) && (_flagContact)))
        {
          SetActive(_descFailures.Neutral, true);
          _descFailures.GearsText.text = "N";
        }
        else
        {
          SetActive(_descFailures.Neutral, false);
        }
      }
    }
    private void IsEngineRunning(DataBusObject dataBusObject)
    {
      _isEngineRunning = (bool)dataBusObject.Value;
      // On a stop, ForceDisplayIndicators(false) may show the readout through SetGear(false) while
      // contact is on. The SetGear(true) that follows hides it in every case.
      if (!_isEngineRunning)
      {
        ForceDisplayIndicators(false);
        SetGear(true);
      }
      else {
        SetGear();
      }
    }

    private void IndicatorsAnimation(DataBusObject dataBusObject)
    {
      int keyState = (int)dataBusObject.Value;
      // Key changes are ignored while the ignition is blocked, so _isContact keeps its old value.
      if (ignitionController.IsBlocked) { return; }
      // Key-on with the engine already running changes nothing here. The previous lamp test is
      // stopped before a new one starts, so only one runs at a time.
      if (keyState == (int)VehicleDynamics.IgnitionState.On && !_isEngineRunning)
      {
        _isContact = true;
        if (ObjectUtil.IsNotNull(_initialAnimation))
        {
          coroutineService.StopCoroutine(this, _initialAnimation);
        }
        _initialAnimation = coroutineService.StartCoroutine(this, InitialAnimation(_soundTime));
      }
      if (keyState == (int)VehicleDynamics.IgnitionState.Off)
      {
        _isContact = false;
        if (ObjectUtil.IsNotNull(_initialAnimation))
        {
          coroutineService.StopCoroutine(this, _initialAnimation);
        }
        // Key-off stops the test, clears _flagContact so "N" is no longer forced, and switches all
        // three lamps off.
        _flagContact = false;
        ForceDisplayIndicators(false);
      }
    }
    private IEnumerator<float> InitialAnimation(float seconds)
    {
      var elapsedTime = 0f;
      ForceDisplayIndicators(true);
      // _flagContact must be set before SetGear(false) so the readout shows "N".
      _flagContact = true;
      SetGear(false);
      // Runs once per frame until the seconds have passed, or stops early if the ignition becomes
      // blocked. At 60 fps, 3.56 s takes about 214 frames.
      while (!ignitionController.IsBlocked && elapsedTime < seconds)
      {
        elapsedTime += Time.deltaTime;
        yield return CoroutineUtils.WaitForTheNextFrame();
      }
      // A blocked ignition hides the gear readout and neutral lamp. The lamps are then set from
      // the stored failure and gear state.
      if (ignitionController.IsBlocked)
      {
        SetGear(true);
      }
      _flagContact = false;
      DisplayIndicators(false);
    }
  }
}
