/*
 * Drives a bike dashboard's beam and blinker lamps and swaps a day or night fuel-needle image from
 * data-bus light values. Light changes go through ApplyOnPanel, which shows them only with the
 * engine running or key contact. A per-frame Update polls the blinker and warning keys and runs a
 * blink coroutine per side. Key-on with the engine stopped runs a timed lamp test that lights all
 * three lamps before settling into bus state. Key-off and engine stop force the lamps off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;
using VehicleDynamics;

namespace TellaDor.HUD
{
  public class BPLightsHandler : GenericPanelHandler
  {
    private VehicleDynamics.IVehicle vehicleQuery;
    /// <summary>
    /// Lamp-test length in seconds, counted with Time.deltaTime in InitialAnimation.
    /// </summary>
    private float _soundTime = 3.56f;
    /// <summary>
    /// Seconds between blinker toggles, so one on-off cycle lasts 0.6 s.
    /// </summary>
    private const float BlinkRate = 0.3f;

    /// <summary>
    /// A blink coroutine sets this true when it starts, and CheckBlinkers clears it to end that
    /// loop. It also stops CheckBlinkers from starting a second loop for that side.
    /// </summary>
    private bool _isLeftBlinking;
    private bool _isRightBlinking;

    private bool _isEngineRunning;

    /// <summary>
    /// True from a key value of 0 until a key value of -1. It lets panel values show with the
    /// engine stopped.
    /// </summary>
    private bool _isContact;
    private bool _isLightsFailure;

    protected HDES_BP_Lights _descLightsBike;
    private VehicleDynamics.IIgnitionController ignitionController;
    private IEnumerator<float> _initialAnimation;

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descLightsBike = GetComponent<HDES_BP_Lights>();
      vehicleService.SubscribeVehicleReady(onServiceReady);
      base.InitializeComponent(screen, descriptor);
    }
    private void onServiceReady()
    {
      vehicleQuery = vehicleService.MainVehicle.Dynamics;
      ignitionController = vehicleQuery.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
    }

    protected override void InitDict()
    {
      base.InitDict();
      // Registers the beam sprite under FullBeamLights so ApplyOnPanel and the base class find it
      // for that key.
      AddSprite(DataBusKey.FullBeamLights, _descLightsBike.BeamLights);
    }
    protected override void SubscribeToBus()
    {
      base.SubscribeToBus();
      databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
      databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
      databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
      databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
    }

    protected override void UnsubscribeToBus()
    {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
      databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
      databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
      databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
      databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
    }

    protected override void SetInitialValues()
    {
      base.SetInitialValues();
      DisplayIndicators(false);
    }

    private void DisplayIndicators(bool state)
    {
      // Sets each lamp from GetValue for its key, with state passed as GetValue's second argument.
      SetActive(_descLightsBike.BeamLights, this.GetValue<bool>(DataBusKey.FullBeamLights, state));
      SetActive(_descLightsBike.LeftBlinker, this.GetValue<bool>(DataBusKey.LeftBlinkerLights, state));
      SetActive(_descLightsBike.RightBlinker, this.GetValue<bool>(DataBusKey.RightBlinkerLights, state));
    }

    private void ForceDisplayIndicators(bool state)
    {
      SetActive(_descLightsBike.BeamLights, state);
      SetActive(_descLightsBike.LeftBlinker, state);
      SetActive(_descLightsBike.RightBlinker, state);
    }

    private void IndicatorsAnimation(DataBusObject dataBusObject)
    {
      int keyState = (int)dataBusObject.Value;
      if (ignitionController.IsBlocked) { return; }
      // Raw key values are compared here: 0 is handled as key-on and -1 as key-off. Other values
      // change nothing.
      if (keyState == 0)
      {
        // With the engine stopped, the lamp test restarts after any earlier one is stopped. With
        // the engine running, the lamps follow the bus at once.
        if (!_isEngineRunning)
        {
          if (ObjectUtil.IsNotNull(_initialAnimation))
          {
            coroutineService.StopCoroutine(this, _initialAnimation);
          }
          _initialAnimation = coroutineService.StartCoroutine(this, InitialAnimation(_soundTime));
        }
        else
        {
          DisplayIndicators(true);
        }
        _isContact = true;
      }
      if (keyState == -1)
      {
        // Key-off clears contact, stops the lamp test and switches all three lamps off.
        _isContact = false;
        if (ObjectUtil.IsNotNull(_initialAnimation))
        {
          coroutineService.StopCoroutine(this, _initialAnimation);
        }
        ForceDisplayIndicators(false);
      }
    }

    private IEnumerator<float> InitialAnimation(float seconds)
    {
      var elapsedTime = 0f;
      ForceDisplayIndicators(true);
      // Runs each frame up to the given seconds, or ends early on a blocked ignition. The lamps
      // then take their bus values.
      while ((!ignitionController.IsBlocked) && elapsedTime < seconds)
      {
        elapsedTime += Time.deltaTime;
        yield return CoroutineUtils.WaitForTheNextFrame();
      }
      DisplayIndicators(false);
    }

    private void IsEngineRunning(DataBusObject dataBusObject)
    {
      _isEngineRunning = (bool)dataBusObject.Value;
      // Engine stop switches all three lamps off; engine start leaves them as they are.
      if (!_isEngineRunning)
      {
        ForceDisplayIndicators(false);
      }
    }

    private void Update()
    {
      // Runs every frame, so the blinkers and the day or night background follow the bus without
      // change subscriptions.
      CheckBlinkers();
      SetBackground();
    }

    [Obsolete]
    private void SetBackground()
    {
      // The night needle shows while BeamLights reads true, and a missing key counts as off.
      var areAnyLightOn = IsAnyLightOn();
      SetActive(_descLightsBike.DayFuelNeedle, !areAnyLightOn);
      SetActive(_descLightsBike.NightFuelNeedle, areAnyLightOn);
    }

    private bool IsAnyLightOn()
    {
      return TryRead(DataBusKey.BeamLights);
    }

    private bool TryRead(DataBusKey id)
    {
      DataBusObject dataBusObject;
      // False when the key is absent or holds false. The cast requires the value to be a boxed
      // bool.
      return databus.TryRead(id, out dataBusObject) && (bool)dataBusObject.Value;
    }

    private void CheckBlinkers()
    {
      var left = TryRead(DataBusKey.LeftBlinkerLights);
      var right = TryRead(DataBusKey.RightBlinkerLights);
      // Warning lights start both sides and never clear their flags here. Both keep blinking until
      // the warning key reads false, and CheckBlinkers then clears any side whose own blinker is
      // off.
      if (TryRead(DataBusKey.WarningLights))
      {
        if (!_isLeftBlinking)
        {
          coroutineService.StartCoroutine(this, LeftBlink(BlinkRate));
        }
        if (!_isRightBlinking)
        {
          coroutineService.StartCoroutine(this, RightBlink(BlinkRate));
        }
      }
      else
      {
        // Clearing a flag ends that side's loop at its next wake-up, up to 0.3 s later, and leaves
        // the lamp off.
        if (_isLeftBlinking && !left)
        {
          _isLeftBlinking = false;
        }
        if (_isRightBlinking && !right)
        {
          _isRightBlinking = false;
        }
        // A side whose own bus value is true starts its loop if none is running.
        if (left && !_isLeftBlinking)
        {
          coroutineService.StartCoroutine(this, LeftBlink(BlinkRate));
        }
        if (right && !_isRightBlinking)
        {
          coroutineService.StartCoroutine(this, RightBlink(BlinkRate));
        }
      }
    }

    protected override void ApplyOnPanel(DataBusObject dataBusObject)
    {
      // Keys with no registered sprites are ignored. Without engine or contact, every image for
      // the key is hidden instead of the value being applied.
      if (!sprites.ContainsKey(dataBusObject.Id)) return;
      if (_isEngineRunning || _isContact)
      {
        base.ApplyOnPanel(dataBusObject);
      }
      else
      {
        foreach (Image img in sprites[dataBusObject.Id])
        {
          SetActive(img, false);
        }
      }
    }

    /// <summary>
    /// Starts with the lamp off, then toggles it every blinkRate seconds: on, off, on, and so on.
    /// Once the flag is cleared the loop exits and the lamp is switched off.
    /// </summary>
    private IEnumerator<float> LeftBlink(float blinkRate)
    {
      var lastStatus = false;
      SetActive(_descLightsBike.LeftBlinker, false);
      _isLeftBlinking = true;
      while (_isLeftBlinking)
      {
        lastStatus = !lastStatus;
        SetActive(_descLightsBike.LeftBlinker, lastStatus);
        yield return CoroutineUtils.WaitForSeconds(blinkRate);
      }
      SetActive(_descLightsBike.LeftBlinker, false);
    }

    /// <summary>
    /// Same cycle as LeftBlink, for the right lamp.
    /// </summary>
    private IEnumerator<float> RightBlink(float blinkRate)
    {
      var lastStatus = false;
      SetActive(_descLightsBike.RightBlinker, false);
      _isRightBlinking = true;
      while (_isRightBlinking)
      {
        lastStatus = !lastStatus;
        SetActive(_descLightsBike.RightBlinker, lastStatus);
        yield return CoroutineUtils.WaitForSeconds(blinkRate);
      }
      SetActive(_descLightsBike.RightBlinker, false);
    }
  }
}
