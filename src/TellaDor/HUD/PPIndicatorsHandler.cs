/*
 * Drives one panel's indicator lamps from the data bus, the input service and breakdown events,
 * using the images of the HDES_PP_Indicators on the same object. Bus handlers keep local copies of
 * the engine state, ignition key, transfer position, differential lock and current breakdown code.
 * Lamps are lit only while the engine runs or the key is at 0, and are forced dark otherwise. Key
 * 0 with the engine stopped runs a two-second all-on lamp test, an engine start shows live values,
 * and a transfer change blinks the drive lamps twice before holding them. The private
 * DisplayIndicators and ForceDisplayIndicators hide the base virtual hooks rather than override
 * them, so base handlers reach the empty base versions and this class drives its lamps from its
 * own handlers.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services;
using TellaDor.Services.Keyboard;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.HUD
{
    public class PPIndicatorsHandler : GenericPanelHandler
    {
        [Inject]
        private IInputService inputService;

        /// <summary>
        /// This class keeps its own copy of the engine state because it reacts through its own
        /// handlers, not the base ones.
        /// </summary>
        private bool _isEngineRunning = false;
        private bool initialStateBelt = false;
        private bool _isTransmissionBroken = false;
        private bool _isPuncture = false;
        /// <summary>
        /// Holds the code of the single breakdown shown: -1 none, 0 wheel misalignment, 1 puncture,
        /// 2 suspension failure and 10 broken clutch. The latest write wins, and any repair resets
        /// the code to -1.
        /// </summary>
        private int currentVehicleBreakdown = -1;


        private const int actionBelt = 32;
        private HDES_PP_Indicators _desc;
        private IEnumerator<float> coroutine;
        /// <summary>
        /// Holds the last ignition key value from the bus. It is -1 until the first write, so until
        /// then lamps stay gated off unless the engine runs.
        /// </summary>
        private int _keyState = -1;

        /// <summary>
        /// Zenject calls this after injecting inputService. The belt lamp is lit while the belt
        /// button is not held; if the input service is not ready, the first read waits for its
        /// OnServiceReady event.
        /// </summary>
        [Inject]
        private void Initialization()
        {
            if (!inputService.IsServiceReady)
            {
                inputService.OnServiceReady += (service) =>
                {
                    initialStateBelt = !inputService.GetButton(actionBelt);
                };

                return;
            }

            initialStateBelt = !inputService.GetButton(actionBelt);
        }


        /// <summary>
        /// Block1 and Differential are both listed under DifferentialLock, but that key feeds
        /// LockPosition, not ApplyOnPanel, so SetLock and DisplayIndicators draw those two lamps.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.HandBrake, _desc.HandBrake);
            AddSprite(DataBusKey.Abs, _desc.ABS);
            AddSprite(DataBusKey.Esp, _desc.ESP);
            AddSprite(DataBusKey.Asr, _desc.ASR);
            AddSprite(DataBusKey.AsrEngaged, _desc.ASREngaged);
            AddSprite(DataBusKey.EspEngaged, _desc.ESPEngaged);
            AddSprite(DataBusKey.TirePressureFailure, _desc.TirePressure);
            AddSprite(DataBusKey.StabilitySensor, _desc.StabilitySensor);
            AddSprite(DataBusKey.DifferentialLock, _desc.Differential);
            AddSprite(DataBusKey.DifferentialLock, _desc.Block1);
        }

        /// <summary>
        /// _desc is fetched first because the base initialization calls InitDict and
        /// SetInitialValues, and both of them read it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _desc = base.GetComponent<HDES_PP_Indicators>();
            base.InitializeComponent(screen, descriptor);
        }

        /// <summary>
        /// EngineRunning and IgnitionKey also reach the base handlers, so each change runs two
        /// handlers. Belt press and release share BeltEvent, which re-reads the button rather than
        /// relying on the event type. Breakdown uses the write subscription, and OnVehicleBreakdown
        /// tells breakdowns apart by the payload's Id.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            
            databus.SubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            
            inputService.SubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.SubscribeButtonReleased(BeltEvent, actionBelt);

            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.SubscribeOnChangeValue(DataBusKey.Transfer, TransferPosition);
            databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, LockPosition);
            
            databus.SubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
        }

        /// <summary>
        /// Must mirror SubscribeToBus one for one so that no handler stays on the bus after Close.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            
            databus.UnsubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);

            inputService.UnsubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.UnsubscribeButtonReleased(BeltEvent, actionBelt);

            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.Transfer, TransferPosition);
            databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, LockPosition);
            
            databus.UnsubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
        }

        /// <summary>
        /// Also runs this class's own stopped-engine path, because the base path reaches only the
        /// empty base hooks.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            vehicledb.GetById(0);
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// Outside the live condition, every image for the key is hidden whatever the value. ABS,
        /// ASR and ESP are inverted and light when their value is false. Example: engine running
        /// and Abs false gives the ABS lamp alpha 1; key -1 with the engine off gives alpha 0 for
        /// any value.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                if (dataBusObject.Id.Equals(DataBusKey.Abs) || dataBusObject.Id.Equals(DataBusKey.Asr) ||
                    dataBusObject.Id.Equals(DataBusKey.Esp))
                {
                    foreach (var image in sprites[dataBusObject.Id])
                    {
                        SetActive(image, !(bool) dataBusObject.Value);
                    }
                }
                else
                {
                    base.ApplyOnPanel(dataBusObject);
                }
            }
            else
            {
                foreach (var image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        /// <summary>
        /// Applies the same rule as the base key handler but uses _keyState. It keeps the coroutine
        /// handle so IsEngineRunning can stop the lamp test.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int) dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                coroutine = coroutineService.StartCoroutine(this, InitialAnimation(2));
            }
            else if (_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// The check after the wait skips the live refresh when the key reached -1 in the meantime,
        /// since IndicatorsAnimation has already blanked the lamps.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            if (_keyState != -1)
            {
                DisplayIndicators(false);
            }
        }

        /// <summary>
        /// On an engine start, _isEngineRunning is already true, so DisplayIndicators also restores
        /// the transfer and lock lamps through SetTransfer.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool) dataBusObject.Value;
            if (!_isEngineRunning)
            {
                // Stops a lamp test and a transfer blink still running, so neither can relight
                // lamps after the engine stops.
                coroutineService.StopCoroutine(this, coroutine);
                if (co.IsNotNull())
                    StopCoroutine(co);
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
        }

        private TransferState ts;

        /// <summary>
        /// The position is stored even while the engine is off, so the next engine start shows it.
        /// Any earlier blink is stopped first so two sequences never interleave their on and off
        /// steps.
        /// </summary>
        private void TransferPosition(DataBusObject dataBusObject)
        {
            ts = (TransferState) dataBusObject.Value;
            if (!_isEngineRunning)
            {
                return;
            }

            if (co.IsNotNull())
                StopCoroutine(co);
            co = StartCoroutine(Co_Transfer());
        }

        /// <summary>
        /// Holds the last DifferentialLock value, which SetLock reads.
        /// </summary>
        private bool rdlock;

        /// <summary>
        /// Holds the Unity coroutine running the transfer blink; it is null until the first
        /// transfer change while the engine runs.
        /// </summary>
        private Coroutine co = null;

        /// <summary>
        /// Runs on, off, on and off for one second each, then stays on, so after four seconds the
        /// lamps hold the current position. It uses Unity's own coroutine timing, not
        /// coroutineService.
        /// </summary>
        IEnumerator Co_Transfer()
        {
            SetTransfer(true);
            yield return new WaitForSeconds(1f);
            SetTransfer(false);

            yield return new WaitForSeconds(1);
            SetTransfer(true);

            yield return new WaitForSeconds(1f);
            SetTransfer(false);

            yield return new WaitForSeconds(1);
            SetTransfer(true);
        }

        /// <summary>
        /// When true, it shows the lamp set for ts. FourH lights all four wheels and 4H, TwoH
        /// lights only the rear wheels and 2H, and any other value lights all four wheels, 4L and
        /// Block2. When false, it blanks all eight images. SetLock then redraws the lock lamps.
        /// </summary>
        void SetTransfer(bool state)
        {
            if (state)
            {
                if (ts == TransferState.FourH)
                {
                    SetActive(_desc.WheelFL, true);
                    SetActive(_desc.WheelFR, true);
                    SetActive(_desc.WheelBL, true);
                    SetActive(_desc.WheelBR, true);
                    SetActive(_desc.Transfer4H, true);
                    SetActive(_desc.Transfer4L, false);
                    SetActive(_desc.Transfer2H, false);
                    SetActive(_desc.Block2, false);
                }
                else if (ts == TransferState.TwoH)
                {
                    SetActive(_desc.WheelFL, false);
                    SetActive(_desc.WheelFR, false);
                    SetActive(_desc.WheelBL, true);
                    SetActive(_desc.WheelBR, true);
                    SetActive(_desc.Transfer4H, false);
                    SetActive(_desc.Transfer4L, false);
                    SetActive(_desc.Transfer2H, true);
                    SetActive(_desc.Block2, false);
                }
                else
                {
                    SetActive(_desc.WheelFL, true);
                    SetActive(_desc.WheelFR, true);
                    SetActive(_desc.WheelBL, true);
                    SetActive(_desc.WheelBR, true);
                    SetActive(_desc.Transfer4H, false);
                    SetActive(_desc.Transfer4L, true);
                    SetActive(_desc.Transfer2H, false);
                    SetActive(_desc.Block2, true);
                }
            }
            else
            {
                SetActive(_desc.WheelFL, false);
                SetActive(_desc.WheelFR, false);
                SetActive(_desc.WheelBL, false);
                SetActive(_desc.WheelBR, false);
                SetActive(_desc.Transfer4H, false);
                SetActive(_desc.Transfer4L, false);
                SetActive(_desc.Transfer2H, false);
                SetActive(_desc.Block2, false);
            }

            SetLock();
        }

        private void LockPosition(DataBusObject dataBusObject)
        {
            rdlock = (bool) dataBusObject.Value;
            SetLock();
        }

        /// <summary>
        /// The engine guard means lock changes with the engine off leave the lamps as
        /// ForceDisplayIndicators set them. Differential lights for a lock or a broken
        /// transmission.
        /// </summary>
        void SetLock()
        {
            if (!_isEngineRunning)
                return;

            SetActive(_desc.Block1, rdlock);
            SetActive(_desc.Differential, _isTransmissionBroken || rdlock);
        }


        /// <summary>
        /// state is the default for keys missing from the bus. Example: with Abs never written and
        /// state false, GetValue returns false, so the ABS lamp is lit while a missing HandBrake
        /// stays dark. The belt lamp uses the stored button state, and the engaged lamps stay dark
        /// until the next bus change.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            SetActive(_desc.HandBrake, GetValue<bool>(DataBusKey.HandBrake, state));
            SetActive(_desc.ABS, !GetValue<bool>(DataBusKey.Abs, state));
            SetActive(_desc.ESP, !GetValue<bool>(DataBusKey.Esp, state));
            SetActive(_desc.ASR, !GetValue<bool>(DataBusKey.Asr, state));
            // The tire pressure lamp follows the TirePressureFailure value on the bus, as in
            // ApplyOnPanel.
            SetActive(_desc.TirePressure, _isPuncture || GetValue<bool>(DataBusKey.TirePressureFailure, state));
            SetActive(_desc.StabilitySensor, GetValue<bool>(DataBusKey.StabilitySensor, state));
            SetActive(_desc.Block1, GetValue<bool>(DataBusKey.DifferentialLock, state));
            SetActive(_desc.Belt, initialStateBelt);
            SetActive(_desc.ASREngaged, false);
            SetActive(_desc.ESPEngaged, false);
            // Each code recorded by OnVehicleBreakdown lights exactly one breakdown lamp; -1 or an
            // unknown code leaves all four dark.
            switch (currentVehicleBreakdown)
            {
                case 0:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, true);
                    break;
                case 1:
                    SetActive(_desc.Puncture, true);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
                case 10:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, true);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
                case 2:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, true);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
                default:
                    SetActive(_desc.Puncture, false);
                    SetActive(_desc.SuspensionFailure, false);
                    SetActive(_desc.ClutchBroken, false);
                    SetActive(_desc.WheelMisalingnment, false);
                    break;
            }

            SetActive(_desc.Differential, _isTransmissionBroken || GetValue<bool>(DataBusKey.DifferentialLock, state));
            // Transfer lamps are drawn only with the engine running, matching TransferPosition.
            if (_isEngineRunning)
            {
                SetTransfer(true);
            }
        }

        /// <summary>
        /// In the lamp test the core lamps switch together, while the engaged, breakdown and tire
        /// pressure lamps are always set dark. SetTransfer(true) shows the lamps for the stored ts,
        /// and the lock lamps update only while the engine runs.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_desc.HandBrake, state);
            SetActive(_desc.ABS, state);
            SetActive(_desc.ESP, state);
            SetActive(_desc.ASR, state);
            SetActive(_desc.StabilitySensor, state);
            SetActive(_desc.ASREngaged, false);
            SetActive(_desc.ESPEngaged, false);
            SetActive(_desc.Belt, state);
            SetActive(_desc.Puncture, false);
            SetActive(_desc.SuspensionFailure, false);
            SetActive(_desc.ClutchBroken, false);
            SetActive(_desc.WheelMisalingnment, false);
            SetActive(_desc.TirePressure, false);
            SetActive(_desc.Differential, state);
            SetActive(_desc.Block1, state);
            SetTransfer(state);
        }

        /// <summary>
        /// Both branches refresh initialStateBelt, so the stored state stays current while the lamp
        /// is gated off, and DisplayIndicators shows it later.
        /// </summary>
        private void BeltEvent(InputEventData inputEventData)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());
                SetActive(_desc.Belt, initialStateBelt);
            }
            else
            {
                SetActive(_desc.Belt, false);
                initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());
            }
        }

        /// <summary>
        /// Ignores values that are not a Breakdown. Each branch records its code, then, while the
        /// panel is live, sets its own lamp and clears the other three on a fault; a repair turns
        /// off only its own lamp.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown breakdown)
            {
                var isBrokenDown = breakdown.IsBrokenDown;

                if (breakdown.Id == Id.WheelMisalignment)
                {
                    if (isBrokenDown)
                    {
                        currentVehicleBreakdown = 0;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_desc.WheelMisalingnment, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.Puncture, false);
                            SetActive(_desc.SuspensionFailure, false);
                            SetActive(_desc.ClutchBroken, false);
                        }
                    }
                }
                else if (breakdown.Id == Id.Puncture)
                {
                    if (isBrokenDown)
                    {
                        currentVehicleBreakdown = 1;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_desc.Puncture, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.WheelMisalingnment, false);
                            SetActive(_desc.SuspensionFailure, false);
                            SetActive(_desc.ClutchBroken, false);
                        }
                    }
                }
                else if (breakdown.Id == Id.SuspensionFailure)
                {
                    if (isBrokenDown)
                    {
                        currentVehicleBreakdown = 2;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_desc.SuspensionFailure, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.Puncture, false);
                            SetActive(_desc.WheelMisalingnment, false);
                            SetActive(_desc.ClutchBroken, false);
                        }
                    }
                }
                else if (breakdown.Id == Id.ClutchBroken)
                {
                    if (isBrokenDown)
                    {
                        currentVehicleBreakdown = 10;
                    }
                    else
                    {
                        currentVehicleBreakdown = -1;
                    }

                    if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                    {
                        SetActive(_desc.ClutchBroken, isBrokenDown);
                        if (isBrokenDown)
                        {
                            SetActive(_desc.Puncture, false);
                            SetActive(_desc.SuspensionFailure, false);
                            SetActive(_desc.WheelMisalingnment, false);
                        }
                    }
                }
            }
        }
    }
}
