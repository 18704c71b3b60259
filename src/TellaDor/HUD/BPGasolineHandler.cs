/*
 * Moves a fuel-gauge needle to the bus fill rate, to 0 or to 1 as the ignition turns and as
 * no-fuel breakdowns come and go. Key-off or a no-fuel breakdown sends the needle to 0, and
 * restored fuel sends it to 1. A turn from Off to On sweeps it to the live FillRate value. Each
 * move is a per-frame coroutine that eases the pivot angle toward a target recomputed every frame.
 * keepGasolineAngleInBounds picks between two coroutines that differ in angle handling and may
 * hand a move to each other.
 */
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Breakdown;
using IgnitionState = VehicleDynamics.IgnitionState;

namespace TellaDor.HUD
{
  public class BPGasolineHandler : GenericPanelHandler
  {
    private bool _isEngineRunning;

    private HDES_BP_Gasoline _descGasoline;
    private bool _isFuelFailure;
    private VehicleDynamics.IVehicle vehicleQuery;
    private VehicleDynamics.IIgnitionController ignitionController;
    /// <summary>
    /// Ignition status seen at the previous key event. It is compared with the current status to
    /// detect the Off-to-On turn.
    /// </summary>
    private IgnitionState lastState = VehicleDynamics.IgnitionState.Off;

    /// <summary>
    /// NeedleVelocity sets the easing rate. Each frame the needle covers NeedleVelocity × deltaTime
    /// of the remaining gap, which is about 3.3% at 60 fps with 2.0.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
      _descGasoline = GetComponent<HDES_BP_Gasoline>();
      vehicleService.SubscribeVehicleReady(onServiceReady);
      base.InitializeComponent(screen, descriptor);
      NeedleVelocity = 2.0f;
    }
    private void onServiceReady()
    {
      vehicleQuery = vehicleService.MainVehicle.Dynamics;
      ignitionController = vehicleQuery.GetInteriorComponent<VehicleDynamics.IIgnitionController>();
    }

    /// <summary>
    /// Stops all of this handler's coroutines, then drives the needle to value 0 with the coroutine
    /// chosen by keepGasolineAngleInBounds. Nothing happens when the needle has no pivot.
    /// </summary>
    private void InitialState()
    {
      if (ObjectUtil.IsNotNull(_descGasoline.FuelNeedle.Pivot))
      {
        coroutineService.StopAllCoroutines(this);
        if (vehicleService.StaticInfo.HudData.keepGasolineAngleInBounds)
        {
          coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.FuelNeedle, () => 0f));
        }
        else
        {
          coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descGasoline.FuelNeedle, () => 0f));
        }

      }
    }

    /// <summary>
    /// Drives the needle to value 1. Unlike InitialState, it always uses SimulatedRotation.
    /// </summary>
    private void FinishState()
    {
      if (ObjectUtil.IsNotNull(_descGasoline.FuelNeedle.Pivot))
      {
        coroutineService.StopAllCoroutines(this);
        coroutineService.StartCoroutine(this, SimulatedRotation(_descGasoline.FuelNeedle, () => 1f));
      }
    }

    protected override void SubscribeToBus()
    {
      base.SubscribeToBus();
      databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
      databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
    }

    protected override void UnsubscribeToBus()
    {
      base.UnsubscribeToBus();
      databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
      databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
      databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
    }

    /// <summary>
    /// Reads the ignition controller's Status rather than the bus value. Nothing happens during a
    /// fuel failure or a blocked ignition, and lastState isn't updated then either.
    /// </summary>
    private void IndicatorsAnimation(DataBusObject dataBusObject)
    {
      if (_isFuelFailure || ignitionController.IsBlocked) { return; }

      // Running moves are stopped unless the current or previous status is Ignite, so passing
      // through Ignite doesn't interrupt a sweep already under way.
      if (ignitionController.Status != VehicleDynamics.IgnitionState.Ignite
          && lastState != VehicleDynamics.IgnitionState.Ignite)
      {
        coroutineService.StopAllCoroutines(this);
      }
      // Only an Off-to-On turn starts the sweep. The target lambda is read every frame, so the
      // needle follows FillRate as it changes.
      if (lastState == VehicleDynamics.IgnitionState.Off
          && ignitionController.Status == VehicleDynamics.IgnitionState.On)
      {
        if (ObjectUtil.IsNotNull(_descGasoline.FuelNeedle.Pivot))
        {
          if (vehicleService.StaticInfo.HudData.keepGasolineAngleInBounds)
          {
            coroutineService.StartCoroutine(this, SimulatedRotation(
              _descGasoline.FuelNeedle, () => NeedleValueFor(DataBusKey.FillRate)));
          }
          else
          {
            coroutineService.StartCoroutine(this, SimulatedReverseRotation(
              _descGasoline.FuelNeedle, () => NeedleValueFor(DataBusKey.FillRate)));
          }
        }
      }
      else if (ignitionController.Status == VehicleDynamics.IgnitionState.Off)
      {
        InitialState();
      }
      // Stored last so the next call compares against this status.
      lastState = ignitionController.Status;
    }

    /// <summary>
    /// A coroutine sets this before handing the move to the other coroutine. A coroutine that finds
    /// it set doesn't hand off again, and each coroutine clears it when it ends.
    /// </summary>
    private bool forced = false;
    private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
    {
      float currentValue = needle.Pivot.localEulerAngles.z;
      float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

      // Unity reports euler angles in 0–360, so a gap over 300 degrees usually means crossing the
      // 0/360 seam. For example, current 359 and target 2 give a gap of 357, though the real turn
      // is 3. Such a move is passed to SimulatedRotation.
      if (System.Math.Abs(destinationValue - currentValue) > 300f && forced == false)
      {
        forced = true;
        coroutineService.StartCoroutine(this, SimulatedRotation(needle, value));
      }
      else
      {
        // The target is recomputed each frame and the angle eased toward it. The loop ends once it
        // is within 0.1 degrees of the target.
        while (System.Math.Abs(destinationValue - currentValue) > 0.1f)
        {
          destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));
          yield return CoroutineUtils.WaitForTheNextFrame();
          // Lerp with t = NeedleVelocity × deltaTime. From 0 toward 90 with t of 0.033, the first
          // step reaches about 3.
          currentValue = Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime);
          SetRotation(needle.Pivot, currentValue);
        }
      }
      forced = false;
    }

    private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, System.Func<float> value)
    {
      // Same scheme as SimulatedReverseRotation, but every angle passes through KeepAngleInBounds.
      // A gap still over 300 hands the move to SimulatedReverseRotation.
      float currentValue = KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
      float destinationValue = CalculateRotation(needle, CalculateNeedleValue(needle, value));

      if (System.Math.Abs(destinationValue - currentValue) > 300f && forced == false)
      {
        forced = true;
        coroutineService.StartCoroutine(this, SimulatedReverseRotation(needle, value));
      }
      else
      {
        while (System.Math.Abs(destinationValue - currentValue) > 0.1f)
        {
          destinationValue = KeepAngleInBounds(CalculateRotation(needle, CalculateNeedleValue(needle, value)));
          yield return CoroutineUtils.WaitForTheNextFrame();
          currentValue = KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, NeedleVelocity * Time.deltaTime));
          SetRotation(needle.Pivot, currentValue);
        }
      }
      forced = false;
    }
    private void OnVehicleBreakdown(DataBusObject dataBusObject)
    {
      if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
      {
        var newState = ((Breakdown)dataBusObject.Value).IsBrokenDown;
        // Only NoFuel breakdowns matter here: fuel lost drops the needle to 0 and fuel restored
        // raises it to 1.
        if (((Breakdown)dataBusObject.Value).Id == Id.NoFuel)
        {
          _isFuelFailure = newState;
          if (_isFuelFailure) { InitialState(); } else { FinishState(); }
        }
      }
    }
    private void IsEngineRunning(DataBusObject dataBusObject)
    {
      _isEngineRunning = (bool)dataBusObject.Value;
    }
  }
}
