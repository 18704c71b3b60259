/*
 * Drives a HUD panel's light indicator icons from data bus values, showing them only while the
 * engine runs or the ignition key state is 0. Steady lamps go through ApplyOnPanel. The two
 * blinkers are animated by coroutines that CheckBlinkers starts and stops, and every blinker,
 * warning, engine and animation path ends up there. Ignition key and engine changes update the
 * shared _keyState and _isEngineRunning fields, which gate every display path; key state 0 with
 * the engine off also plays a two-second lamp test. Optional descriptor sprites are registered,
 * subscribed, unsubscribed and drawn only when present, and those four places must stay in step.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using TellaDor.Services;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    [UsedImplicitly]
    public class TPLightsHandler : GenericPanelHandler
    {
        /// <summary>
        /// Seconds between blinker toggles, so one full on-off cycle takes 0.6 seconds.
        /// </summary>
        private const float BlinkRate = 0.3f;
        /// <summary>
        /// The blink coroutines set these flags true themselves, and CheckBlinkers clears them so
        /// that a running loop ends at its next wake-up.
        /// </summary>
        private bool _isLeftBlinking;
        private bool _isRightBlinking;
        private bool _isEngineRunning;
        private bool _isLightsFailure;
        /// <summary>
        /// Handles to the running blink coroutines, kept so that CheckBlinkers can stop them;
        /// OnDestroy drops them.
        /// </summary>
        private IEnumerator<float> _rightBlinkcoroutine;
        private IEnumerator<float> _LeftBlinkcoroutine;
        /// <summary>
        /// True while InitialAnimation runs; CheckBlinkers then stops and hides the blinkers
        /// instead of starting them.
        /// </summary>
        private bool _isInitialAnimation = false;
        /// <summary>
        /// Last ignition key value read from the bus; because it starts at -1, the panel stays dark
        /// until a key write or an engine-running change arrives.
        /// </summary>
        private int _keyState = -1;
        private HDES_TP_Lights _descLights;

        /// <summary>
        /// The descriptor is fetched before the base call, since InitDict, the bus subscriptions
        /// and the display methods all dereference _descLights.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_TP_Lights>();
            base.InitializeComponent(screen, descriptor);
        }
        /// <summary>
        /// Registers the steady lamp sprites under their bus keys, skipping fog and warning sprites
        /// the descriptor leaves null. The blinkers and the failure icon are not registered and are
        /// driven directly.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.BeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.FullBeamLights, _descLights.FullBeamLights);
            AddSprite(DataBusKey.PositionLights, _descLights.PositionLights);
            if (_descLights.FrontFogLights != null)
            {
                AddSprite(DataBusKey.FrontFogLights, _descLights.FrontFogLights);
            }

            if (_descLights.RearFogLights != null)
            {
                AddSprite(DataBusKey.RearFogLights, _descLights.RearFogLights);
            }
            if (_descLights.Warning != null)
            {
                AddSprite(DataBusKey.WarningLights, _descLights.Warning);
            }
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            // Both blinker keys share one handler, so a change to either side reevaluates both
            // sides together with the warning.
            databus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
            databus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
            if (_descLights.FrontFogLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            }

            if (_descLights.RearFogLights != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            }

            if (_descLights.Warning != null)
            {
                databus.SubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
            }

            // Breakdown is subscribed on write rather than on change, and only when the descriptor
            // has a failure icon.
            if (_descLights.lightsFailure != null)
            {
                databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            }
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            
        }

        /// <summary>
        /// Must mirror SubscribeToBus key for key, including the optional checks, so that every
        /// handler added there is removed here.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.PositionLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, OnBlinkerLights);
            databus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, OnBlinkerLights);
            if (_descLights.FrontFogLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            }

            if (_descLights.RearFogLights != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            }

            if (_descLights.Warning != null)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, OnWarningLights);
            }

            if (_descLights.lightsFailure != null)
            {
                databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            }
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Starts with every indicator hidden whatever the bus holds; icons appear only after
            // ignition or engine updates.
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// Restores each indicator from its current bus value, passing state as GetValue's second
        /// argument; the failure icon uses the cached _isLightsFailure instead. Every call in this
        /// file passes false.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, this.GetValue(DataBusKey.BeamLights, state));
            SetActive(_descLights.FullBeamLights, this.GetValue(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.PositionLights, this.GetValue(DataBusKey.PositionLights, state));
            if (_descLights.FrontFogLights != null)
            {
                SetActive(_descLights.FrontFogLights, this.GetValue(DataBusKey.FrontFogLights, state));
            }

            if (_descLights.RearFogLights != null)
            {
                SetActive(_descLights.RearFogLights, this.GetValue(DataBusKey.RearFogLights, state));
            }
            if (_descLights.Warning != null)
            {
                SetActive(_descLights.Warning, this.GetValue(DataBusKey.WarningLights, state));
            }
            SetActive(_descLights.LeftBlinker, this.GetValue(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, this.GetValue(DataBusKey.RightBlinkerLights, state));
            if (_descLights.lightsFailure != null)
            {
                SetActive(_descLights.lightsFailure, _isLightsFailure);
            }
        }
        /// <summary>
        /// Sets every indicator to the same state while ignoring the bus; true is used for the lamp
        /// test and false to blank the panel.
        /// </summary>
        private void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights,  state);
            SetActive(_descLights.FullBeamLights, state);
            SetActive(_descLights.PositionLights, state);
            if (_descLights.FrontFogLights != null)
            {
                SetActive(_descLights.FrontFogLights, state);
            }

            if (_descLights.RearFogLights != null)
            {
                SetActive(_descLights.RearFogLights, state);
            }
            if (_descLights.Warning != null)
            {
                SetActive(_descLights.Warning, state);
            }
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            if (_descLights.lightsFailure != null)
            {
                SetActive(_descLights.lightsFailure, state);
            }
        }
        /// <summary>
        /// A key value of 0 with the engine off starts the two-second lamp test, and -1 blanks
        /// everything. Any other value only updates _keyState and leaves the display to later bus
        /// events.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            _keyState = (int)dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                coroutineService.StartCoroutine(this, InitialAnimation(2f));
            }
            else if (_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        /// <summary>
        /// Lights all indicators for the given time, then restores them from the bus unless the key
        /// is back at -1; the flag blocks blinker handling for the duration.
        /// </summary>
        private IEnumerator<float> InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return CoroutineUtils.WaitForSeconds(seconds);
            // If the key returned to -1 during the wait, IndicatorsAnimation has already blanked
            // the panel, so skipping the redraw keeps it dark.
            if (_keyState != -1)
            {
                DisplayIndicators(false);
            }
            _isInitialAnimation = false;
            // Blinkers were held off while the flag was set, so they are reevaluated once it
            // clears.
            CheckBlinkers();
        }
        
        /// <summary>
        /// With the key at -1 and the engine off the panel is blanked; otherwise it is redrawn from
        /// the bus. For example, if the engine stops with the key at 0, the else branch redraws and
        /// the gate still lets the lamps show.
        /// </summary>
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            if (_keyState == -1 && !_isEngineRunning)
            {
                ForceDisplayIndicators(false);
            }
            else
            {
                DisplayIndicators(false);
            }
            CheckBlinkers();
        }
        
        /// <summary>
        /// Breakdowns are handled only while the display gate is open; when it is closed, or the
        /// value is not a Breakdown, the failure icon is hidden. A breakdown with a different Id
        /// while the gate is open leaves both the icon and _isLightsFailure unchanged.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                {
                    if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id ==
                        VehicleDynamics.Breakdown.Id.LightsFailure)
                    {
                        _isLightsFailure = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
                        SetActive(_descLights.lightsFailure, _isLightsFailure);
                    }
                }
                else
                {
                    SetActive(_descLights.lightsFailure, false);
                }
            }
            else
            {
                SetActive(_descLights.lightsFailure, false);
            }
        }

        private void OnBlinkerLights(DataBusObject obj)
        {
            CheckBlinkers();
        }

        private void OnWarningLights(DataBusObject obj)
        {
            // The warning feeds both blinker coroutines and its own steady sprite, so it goes
            // through both paths.
            CheckBlinkers();
            ApplyOnPanel(obj);
        }

        /// <summary>
        /// Reconciles the blink coroutines with the bus values for left, right and warning.
        /// </summary>
        private void CheckBlinkers()
        {
            if (!_isInitialAnimation)
            {
                // Same gate as ApplyOnPanel: engine running, or key at 0. With the engine off and
                // the key at 1 it is false.
                if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                {
                    bool left = TryRead(DataBusKey.LeftBlinkerLights);
                    bool right = TryRead(DataBusKey.RightBlinkerLights);
                    bool warning = TryRead(DataBusKey.WarningLights);
                    // A running side keeps blinking while either its own blinker or the warning is
                    // requested; clearing the flag ends its loop at the next wake-up.
                    if (_isLeftBlinking && !(left || warning))
                        _isLeftBlinking = false;
                    if (_isRightBlinking && !(right || warning))
                        _isRightBlinking = false;

                    if (left && !_isLeftBlinking)
                    {
                        _LeftBlinkcoroutine = LeftBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _LeftBlinkcoroutine);
                    }

                    if (right && !_isRightBlinking)
                    {
                        _rightBlinkcoroutine = RightBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _rightBlinkcoroutine);
                    }

                    // Unless both sides already blink, the warning restarts both from scratch so
                    // they toggle in step. The old coroutines are stopped first so that no side
                    // runs two loops.
                    if (warning && !(_isLeftBlinking && _isRightBlinking))
                    {
                        if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                            coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                        if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                            coroutineService.StopCoroutine(this, _rightBlinkcoroutine);

                        _LeftBlinkcoroutine = LeftBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _LeftBlinkcoroutine);
                        _rightBlinkcoroutine = RightBlink(BlinkRate);
                        coroutineService.StartCoroutine(this, _rightBlinkcoroutine);
                    }
                }
                else
                {
                    // When the gate is closed, the stopped coroutines never reach their final
                    // SetActive, so the blinker sprites are hidden here explicitly.
                    if (_isLeftBlinking || _isRightBlinking)
                    {
                        if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                            coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                        if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                            coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                        
                        _isRightBlinking = false;
                        _isLeftBlinking = false;
                        SetActive(_descLights.LeftBlinker, false);
                        SetActive(_descLights.RightBlinker, false);
                    }
                }
            }
            else
            {
                // During the lamp test any running blink is stopped in the same way and its
                // sprites hidden.
                if (_isLeftBlinking || _isRightBlinking)
                {
                    if (ObjectUtil.IsNotNull(_LeftBlinkcoroutine))
                        coroutineService.StopCoroutine(this, _LeftBlinkcoroutine);
                    if (ObjectUtil.IsNotNull(_rightBlinkcoroutine))
                        coroutineService.StopCoroutine(this, _rightBlinkcoroutine);
                        
                    _isRightBlinking = false;
                    _isLeftBlinking = false;
                    SetActive(_descLights.LeftBlinker, false);
                    SetActive(_descLights.RightBlinker, false);
                }
            }
        }

        /// <summary>
        /// Steady lamps follow the bus only while the gate is open; otherwise every sprite
        /// registered under the changed key is hidden.
        /// </summary>
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                foreach (Image sprite in sprites[dataBusObject.Id])
                {
                    SetActive(sprite, false);
                }
            }
        }

        /// <summary>
        /// Begins with the sprite off, then toggles it every blinkRate seconds, so the first
        /// visible state is on. When CheckBlinkers clears the flag, the loop exits and turns the
        /// sprite off.
        /// </summary>
        private IEnumerator<float> LeftBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descLights.LeftBlinker, false);
            _isLeftBlinking = true;
            while (_isLeftBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(_descLights.LeftBlinker, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(blinkRate);
            }
            SetActive(_descLights.LeftBlinker, false);
        }

        /// <summary>
        /// Same loop as LeftBlink, driving the right blinker sprite and flag.
        /// </summary>
        private IEnumerator<float> RightBlink(float blinkRate)
        {
            bool lastStatus = false;
            SetActive(_descLights.RightBlinker, false);
            _isRightBlinking = true;
            while (_isRightBlinking)
            {
                lastStatus = !lastStatus;
                SetActive(_descLights.RightBlinker, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(blinkRate);
            }
            SetActive(_descLights.RightBlinker, false);
        }

        /// <summary>
        /// Unity calls this on destruction; every coroutine owned by this handler is stopped so
        /// that none touches the sprites afterwards.
        /// </summary>
        private void OnDestroy()
        {
            coroutineService.StopAllCoroutines(this);
            _LeftBlinkcoroutine = null;
            _rightBlinkcoroutine = null;
        }
    }
}
