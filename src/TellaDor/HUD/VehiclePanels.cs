/*
 * Drives two dashboard HUD panels. TPRetarderABSAndOthersHandler maps data bus keys to telltale
 * images, turns them on or off from bus changes, wiper events and door or ramp failure events,
 * draws the retarder level bars, and keeps at most one of the four breakdown warnings lit. Nearly
 * every handler first tests the same SimulationHandler cockpit-blind condition: when it fails, the
 * image is forced off instead of following the value. InitializeComponent fetches the panel
 * descriptor, runs the base setup, then hooks door and ramp events, which Close unhooks again.
 * TPRPMHandler only registers the RPM needle with a callback that reads the bus.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;
using VehicleDynamics;
using Breakdown = VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.HUD
{
    public class TPRetarderABSAndOthersHandler : GenericPanelHandler
    {
        /// <summary>
        /// Optional: every use is null-checked, and without it the Wiper image follows the display
        /// state passed in.
        /// </summary>
        private IVehicleWiperManager wiperManager;
        private IInputService inputService;
        /// <summary>
        /// Kept so UnsubscribeToDoorAndRampInput detaches from the same instances that
        /// SubscribeToDoorAndRampInput attached to.
        /// </summary>
        private IDoorCollection doorsOfMainVehicle;
        private IRampControl rampOfMainVehicle;
        /// <summary>
        /// Cached by OnVehicleBreakdown so DisplayIndicators can redraw the service-brake and
        /// steering warnings without asking the bus again.
        /// </summary>
        private bool serviceBrakeState = false;
        private bool steeringSystemState = false;

        /// <summary>
        /// Set only by SetVehicleGraphic. When true, ApplyOnPanel ignores IsTrailerBrake updates.
        /// </summary>
        private bool _isBus;

        /// <summary>
        /// Image set for this panel. Almost every method dereferences it, so InitializeComponent
        /// must assign it before anything else runs.
        /// </summary>
        private HDES_TP_RetarderAbsAsrOthers _descRetarderAbsAsrOthers;

        /// <summary>
        /// Also stores the inherited vehicleService field, which SubscribeToDoorAndRampInput reads
        /// later, so injection has to happen before InitializeComponent.
        /// </summary>
        [Inject]
        public void Inject(IVehicleWiperManager wiperManager, IInputService inputService, IVehicleService vehicleService)
        {
            this.wiperManager = wiperManager;
            this.inputService = inputService;
            this.vehicleService = vehicleService;
        }

        private void SubscribeToDoorAndRampInput()
        {
            // MainVehicle and its Dynamics are dereferenced without a check, so the main vehicle
            // must exist when the panel initializes. The door and ramp components themselves may
            // be absent.
            doorsOfMainVehicle = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IDoorCollection>();
            if(ObjectUtil.IsNotNull(doorsOfMainVehicle))
            {
                // Both door-close and ramp-retract failures end in ShowForALimitedTime, which
                // flashes the LockedDoors image.
                doorsOfMainVehicle.OnCloseFailed += OnCloseDoorFailed;
            }

            rampOfMainVehicle = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();
            if(ObjectUtil.IsNotNull(rampOfMainVehicle))
            {
                rampOfMainVehicle.OnRetractingFailed += onRetractingFailed;
            }
        }

        private void UnsubscribeToDoorAndRampInput()
        {
            // The null checks mirror the subscribe step, so a vehicle without doors or a ramp is
            // skipped both ways.
            if(ObjectUtil.IsNotNull(doorsOfMainVehicle))
            {
                doorsOfMainVehicle.OnCloseFailed -= OnCloseDoorFailed;
            }

            if(ObjectUtil.IsNotNull(rampOfMainVehicle))
            {
                rampOfMainVehicle.OnRetractingFailed -= onRetractingFailed;
            }
        }

        protected override void Close()
        {
            base.Close();
            // Door and ramp events are hooked in InitializeComponent rather than SubscribeToBus,
            // so they are removed here and not in UnsubscribeToBus.
            UnsubscribeToDoorAndRampInput();
        }

        protected override void InitDict()
        {
            base.InitDict();
            // These seven images are always registered. The ones below are registered only when
            // assigned in the descriptor, and SubscribeToBus uses the same checks, so every key it
            // routes to ApplyOnPanel has an entry in sprites.
            this.AddSprite(DataBusKey.HandBrake, _descRetarderAbsAsrOthers.HandBrake);
            this.AddSprite(DataBusKey.Asr, _descRetarderAbsAsrOthers.ASR);
            this.AddSprite(DataBusKey.Abs, _descRetarderAbsAsrOthers.ABS);
            this.AddSprite(DataBusKey.Esp, _descRetarderAbsAsrOthers.ESP);
            this.AddSprite(DataBusKey.AsrEngaged, _descRetarderAbsAsrOthers.ASREngaged);
            this.AddSprite(DataBusKey.EspEngaged, _descRetarderAbsAsrOthers.ESPEngaged);
            this.AddSprite(DataBusKey.Belt, _descRetarderAbsAsrOthers.Belt);

            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.DifferentialLock))
            {
                this.AddSprite(DataBusKey.DifferentialLock, _descRetarderAbsAsrOthers.DifferentialLock);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedCommon))
            {
                this.AddSprite(DataBusKey.StopRequestedByCommon, _descRetarderAbsAsrOthers.StopRequestedCommon);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedHandicapped))
            {
                this.AddSprite(DataBusKey.StopRequestedByHandicapped, _descRetarderAbsAsrOthers.StopRequestedHandicapped);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.TirePressure))
            {
                this.AddSprite(DataBusKey.TirePressureFailure, _descRetarderAbsAsrOthers.TirePressure);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StabilitySensor))
            {
                this.AddSprite(DataBusKey.StabilitySensor, _descRetarderAbsAsrOthers.StabilitySensor);
            }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {

            _descRetarderAbsAsrOthers = GetComponent<HDES_TP_RetarderAbsAsrOthers>();
            base.InitializeComponent(screen, descriptor);

            SubscribeToDoorAndRampInput();
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Change subscriptions fire handlers here. Each line must have a matching unsubscribe
            // in UnsubscribeToBus with the same handler, or the bus keeps calling this panel.
            databus.SubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
            // Retarder keys bypass ApplyOnPanel and sprites and go to dedicated drawing methods.
            databus.SubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarder);
            databus.SubscribeOnChangeValue(DataBusKey.RetarderTorque, DrawRetarderTorque);

            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.DifferentialLock))
            {
                databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedCommon))
            {
                databus.SubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedHandicapped))
            {
                databus.SubscribeOnChangeValue(DataBusKey.StopRequestedByHandicapped, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.TirePressure))
            {
                databus.SubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StabilitySensor))
            {
                databus.SubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            }
            // Wiper events are hooked with the bus subscriptions, so they start and stop together
            // with them.
            if (ObjectUtil.IsNotNull(wiperManager))
            {
                wiperManager.OnPlayWiper += OnWiper;
                wiperManager.OnStopWiper += OnStopWiper;
            }

            // Belt and Breakdown use the write subscription rather than the change subscription
            // used for the other keys.
            databus.SubscribeOnWriteValue(DataBusKey.Belt, ApplyOnPanel);
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            // Keeps _isBus up to date when the vehicle's static info changes.
            databus.SubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            // Must mirror SubscribeToBus exactly, including the optional-image checks and the
            // write-versus-change kind, so each removal matches an earlier addition.
            databus.UnsubscribeOnChangeValue(DataBusKey.Asr, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Abs, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Esp, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.AsrEngaged, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.EspEngaged, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarder);
            databus.UnsubscribeOnChangeValue(DataBusKey.RetarderTorque, DrawRetarderTorque);

            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.DifferentialLock))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedCommon))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.StopRequestedByCommon, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedHandicapped))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.StopRequestedByHandicapped, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.TirePressure))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.TirePressureFailure, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StabilitySensor))
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.StabilitySensor, ApplyOnPanel);
            }
            if (ObjectUtil.IsNotNull(wiperManager))
            {
                wiperManager.OnPlayWiper -= OnWiper;
                wiperManager.OnStopWiper -= OnStopWiper;
            }

            databus.UnsubscribeOnWriteValue(DataBusKey.Belt, ApplyOnPanel);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            databus.UnsubscribeOnChangeValue(DataBusKey.VehicleStaticInfo, SetVehicleGraphic);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // The vehicle entry with id 0 is passed as the fallback for VehicleStaticInfo, so
            // _isBus is set even before the bus holds a value.
            var userVehicleHelper = vehicledb.GetById(0);
            SetVehicleGraphic(new DataBusObject(DataBusKey.VehicleStaticInfo, GetValue(DataBusKey.VehicleStaticInfo, userVehicleHelper)));
            // Starts with every telltale off. Real states arrive through the bus subscriptions or
            // DisplayIndicators.
            ForceDisplayIndicators(false);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // This test reduces to isCockpitBlind or cockpitBlindCounter == 0. The same check
            // guards most handlers below, and when it fails the image is switched off instead.
            if (SimulationHandler.isCockpitBlind 
                || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
            {
                // These four keys are drawn inverted, so a true value hides the image.
                // DisplayIndicators applies the same inversion to ASR, ABS, ESP and Belt.
                if (dataBusObject.Id.Equals(DataBusKey.Abs) || dataBusObject.Id.Equals(DataBusKey.Asr) || dataBusObject.Id.Equals(DataBusKey.Esp)
                    || dataBusObject.Id.Equals(DataBusKey.Belt))
                {
                    foreach (Image image in sprites[dataBusObject.Id])
                    {
                        //cas des recurrents on inverse la valeur envoyée (True->False / False->True)
                        SetActive(image, !(bool)dataBusObject.Value);
                    }
                }
                else
                {
                    // Reduces to "not (bus and IsTrailerBrake)". On a bus the trailer-brake update
                    // is dropped and its image left as it was. Every other key goes to the base
                    // drawing.
                    if(!_isBus || (_isBus && !dataBusObject.Id.Equals(DataBusKey.IsTrailerBrake)))
                    base.ApplyOnPanel(dataBusObject);
                }
            }
            else
            {
                // All images registered for the key are turned off, whatever the value.
                foreach (Image image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        private void onRetractingFailed()
        {
            // A failed ramp retraction and a failed door close light the same LockedDoors image.
            ShowForALimitedTime(_descRetarderAbsAsrOthers.LockedDoors);
        }

        private void OnCloseDoorFailed(int arg1, Door arg2)
        {
            ShowForALimitedTime(_descRetarderAbsAsrOthers.LockedDoors);
        }

        private void ShowForALimitedTime(Image image)
        {
            // Under the same visibility test as ApplyOnPanel, the image is shown and a 3-second
            // hide is scheduled. Otherwise it is only hidden.
            if (SimulationHandler.isCockpitBlind 
                || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
            {
                SetActive(image, true);
                // The handle goes in the inherited coroutineLateCall field, which holds only the
                // most recently started hide.
                coroutineLateCall = StartCoroutine(LateCall(image));
            }
            else { SetActive(image, false); }
        }

        IEnumerator LateCall(Image image)
        {
            // WaitForSeconds counts scaled game time, so a zero timeScale postpones the hide.
            yield return new WaitForSeconds(3.0f);
            SetActive(image, false);
        }

        /// <summary>
        /// Redraws the whole panel from current bus values, with state as the fallback for each
        /// lookup. ASR, ABS, ESP and Belt are inverted the same way as in ApplyOnPanel.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descRetarderAbsAsrOthers.ASR, !GetValue(DataBusKey.Asr, state));
            SetActive(_descRetarderAbsAsrOthers.HandBrake, GetValue(DataBusKey.HandBrake, state));
            SetActive(_descRetarderAbsAsrOthers.ABS, !GetValue(DataBusKey.Abs, state));
            SetActive(_descRetarderAbsAsrOthers.ESP, !GetValue(DataBusKey.Esp, state));
            SetActive(_descRetarderAbsAsrOthers.ASREngaged, false);
            SetActive(_descRetarderAbsAsrOthers.ESPEngaged, false);
            // A missing retarder value falls back to 0, which DrawRetarder turns into logo and all
            // bars off.
            DrawRetarder(new DataBusObject(DataBusKey.Retarder, GetValue(DataBusKey.Retarder, 0)));

            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.DifferentialLock))
            {
                SetActive(_descRetarderAbsAsrOthers.DifferentialLock, GetValue(DataBusKey.DifferentialLock, state));
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedCommon))
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedCommon, GetValue(DataBusKey.StopRequestedByCommon, state));
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedHandicapped))
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedHandicapped, GetValue(DataBusKey.StopRequestedByHandicapped, state));
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.TirePressure))
            {
                SetActive(_descRetarderAbsAsrOthers.TirePressure, GetValue(DataBusKey.TirePressureFailure, state));
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StabilitySensor))
            {
                SetActive(_descRetarderAbsAsrOthers.StabilitySensor, GetValue(DataBusKey.StabilitySensor, state));
            }
            
            SetActive(_descRetarderAbsAsrOthers.Belt, !GetValue(DataBusKey.Belt, state));
            if (ObjectUtil.IsNotNull(wiperManager))
            {
                // A non-zero wiper status means the wiper is running, so the indicator is lit from
                // the manager rather than from the fallback.
                SetActive(_descRetarderAbsAsrOthers.Wiper, wiperManager.GetWiperStatus() > 0);
            }
            else
            {
                SetActive(_descRetarderAbsAsrOthers.Wiper, state);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.AdditionalInfoFrame))
            {
                SetActive(_descRetarderAbsAsrOthers.AdditionalInfoFrame, true);
            }
            // These two come from the flags cached by OnVehicleBreakdown, since they are not read
            // from the bus here.
            SetActive(_descRetarderAbsAsrOthers.ServiceBrake, serviceBrakeState);
            SetActive(_descRetarderAbsAsrOthers.SteeringSystemFailure, steeringSystemState);
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.LockedDoors))
            {
                SetActive(_descRetarderAbsAsrOthers.LockedDoors, false);
            }

            // Codes set by OnVehicleBreakdown: 0 wheel misalignment, 1 puncture, 2 suspension
            // failure, 10 clutch broken, -1 none. Each case lights at most one of the four images.
            // For example, a broken clutch stores 10, and only ClutchBroken is shown.
            switch (currentVehicleBreakdown)
            {
                case 0:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, true);
                    break;
                case 1:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, true);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
                case 10:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, true);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
                case 2:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, true);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
                default:
                    SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                    SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                    SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                    SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                    break;
            }
        }



        /// <summary>
        /// It forces the “ON” or “OFF" all the TELLTALES of the dashboard.
        /// </summary>
        /// <param name="state">if true it forces the “ON” all the TELLTALES </param>
        protected override void ForceDisplayIndicators(bool state)
        {
            // Unlike DisplayIndicators, no bus values are read here: state is applied directly
            // with no inversion.
            SetActive(_descRetarderAbsAsrOthers.ASR, state);
            SetActive(_descRetarderAbsAsrOthers.HandBrake, state);
            SetActive(_descRetarderAbsAsrOthers.ABS, state);
            SetActive(_descRetarderAbsAsrOthers.ESP, state);
            SetActive(_descRetarderAbsAsrOthers.ASREngaged, false);
            SetActive(_descRetarderAbsAsrOthers.ESPEngaged, false);
            // Level 5 lights all five retarder bars when forcing on, and 0 clears them.
            DrawRetarder(new DataBusObject(DataBusKey.Retarder, state ? 5 : 0));

            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.DifferentialLock))
            {
                SetActive(_descRetarderAbsAsrOthers.DifferentialLock, state);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedCommon))
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedCommon, state);
            }
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.StopRequestedHandicapped))
            {
                SetActive(_descRetarderAbsAsrOthers.StopRequestedHandicapped, state);
            }
            SetActive(_descRetarderAbsAsrOthers.StabilitySensor, state);
            
            SetActive(_descRetarderAbsAsrOthers.Belt, state);
            SetActive(_descRetarderAbsAsrOthers.Wiper, state);
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.AdditionalInfoFrame))
            {
                SetActive(_descRetarderAbsAsrOthers.AdditionalInfoFrame, state);
            }
            SetActive(_descRetarderAbsAsrOthers.ServiceBrake, state);
            SetActive(_descRetarderAbsAsrOthers.SteeringSystemFailure, state);
            
            // Breakdown warnings, tire pressure and locked doors stay off even when state is true.
            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
            SetActive(_descRetarderAbsAsrOthers.TirePressure, false);
            if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.LockedDoors))
            {
                SetActive(_descRetarderAbsAsrOthers.LockedDoors, false);
            }
        }

        private void DrawRetarder(DataBusObject dataBusObject)
        {
            if (SimulationHandler.isCockpitBlind 
                || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
            {
                // The unboxing cast requires the bus value to be a boxed int; any other boxed type
                // throws InvalidCastException.
                int retarderLevel = (int)dataBusObject.Value;
                if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.RetarderLogo))
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLogo, retarderLevel >= 1);
                }

                // If the array is non-empty, it must have at least five entries, since indices 0
                // to 4 are read.
                if (_descRetarderAbsAsrOthers.RetarderLevels.Length != 0)
                {
                    // Bar i is lit when the level is at least i+1. For level 3, bars 0 to 2 are on
                    // and bars 3 and 4 are off. A level of 0 or below lights no bar and no logo.
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[0], retarderLevel >= 1);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[1], retarderLevel >= 2);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[2], retarderLevel >= 3);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[3], retarderLevel >= 4);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[4], retarderLevel >= 5);
                }
            }
            else
            {
                if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.RetarderLogo))
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLogo, false);
                }

                if (_descRetarderAbsAsrOthers.RetarderLevels.Length != 0)
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[0], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[1], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[2], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[3], false);
                    SetActive(_descRetarderAbsAsrOthers.RetarderLevels[4], false);
                }
            }
        }

        private void DrawRetarderTorque(DataBusObject dataBusObject)
        {
            if (SimulationHandler.isCockpitBlind 
                || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
            {
                // Same boxed-int requirement as DrawRetarder. The torque image is lit for any
                // positive value.
                int retarderTorque = (int)dataBusObject.Value;
                if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.RetarderTorque))
                {
                    SetActive(_descRetarderAbsAsrOthers.RetarderTorque, retarderTorque > 0);
                }
            }
            else if (ObjectUtil.IsNotNull(_descRetarderAbsAsrOthers.RetarderTorque))
            {
                SetActive(_descRetarderAbsAsrOthers.RetarderTorque, false);
            }
        }

        private void SetVehicleGraphic(DataBusObject dataBusObject)
        {
            // Values of any other type leave _isBus unchanged.
            if (dataBusObject.Value is VehicleDatabase.UserVehicleHelper)
            {
                VehicleDatabase.UserVehicleHelper userVehicleHelper = dataBusObject.Value as VehicleDatabase.UserVehicleHelper;
                _isBus = userVehicleHelper.IsBus();
            }
        }

        private void OnWiper(Animator animation)
        {
            if (SimulationHandler.isCockpitBlind 
                || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
            {
                // Only switches the image on, and only when the display test passes. OnStopWiper
                // always switches it off.
                SetActive(_descRetarderAbsAsrOthers.Wiper, true);
            }
        }

        private void OnStopWiper()
        {
            SetActive(_descRetarderAbsAsrOthers.Wiper, false);
        }



        /// <summary>
        /// Holds the last active breakdown code, or -1 for none. DisplayIndicators reads it to
        /// redraw the breakdown images.
        /// </summary>
        private int currentVehicleBreakdown = -1;

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Values that are not a Breakdown.Breakdown, and breakdown ids not listed below, are
            // ignored.
            if(dataBusObject.Value is Breakdown.Breakdown)
            {
                bool breakDownState = ((Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;

                if (Breakdown.Id.WheelMisalignment == ((Breakdown.Breakdown)dataBusObject.Value).Id)
                {
                    // Only one of the four breakdowns is tracked. A new one overwrites the code,
                    // and clearing any of them resets it to -1.
                    if (breakDownState) { currentVehicleBreakdown = 0; }
                    else { currentVehicleBreakdown = -1; }

                    if (SimulationHandler.isCockpitBlind 
                        || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
                    {
                        SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, breakDownState);
                        // When a breakdown becomes active, the other three breakdown images are
                        // hidden so only one shows. When it clears, only its own image goes off.
                        if (breakDownState)
                        {
                            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                        }
                    }
                }
                else if (Breakdown.Id.Puncture == ((Breakdown.Breakdown)dataBusObject.Value).Id)
                {
                    if (breakDownState) { currentVehicleBreakdown = 1; }
                    else { currentVehicleBreakdown = -1; }

                    if (SimulationHandler.isCockpitBlind 
                        || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
                    {
                        SetActive(_descRetarderAbsAsrOthers.Puncture, breakDownState);
                        if (breakDownState)
                        {
                            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                        }
                    }
                }
                else if (Breakdown.Id.SuspensionFailure == ((Breakdown.Breakdown)dataBusObject.Value).Id)
                {
                    if (breakDownState) { currentVehicleBreakdown = 2; }
                    else { currentVehicleBreakdown = -1; }

                    if (SimulationHandler.isCockpitBlind 
                        || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
                    {
                        SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, breakDownState);
                        if (breakDownState)
                        {
                            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                            SetActive(_descRetarderAbsAsrOthers.ClutchBroken, false);
                        }
                    }
                }
                else if (Breakdown.Id.ClutchBroken == ((Breakdown.Breakdown)dataBusObject.Value).Id)
                {
                    if (breakDownState) { currentVehicleBreakdown = 10; }
                    else { currentVehicleBreakdown = -1; }

                    if (SimulationHandler.isCockpitBlind 
                        || (SimulationHandler.cockpitBlindCounter == 0 && !SimulationHandler.isCockpitBlind))
                    {
                        SetActive(_descRetarderAbsAsrOthers.ClutchBroken, breakDownState);
                        if (breakDownState)
                        {
                            SetActive(_descRetarderAbsAsrOthers.Puncture, false);
                            SetActive(_descRetarderAbsAsrOthers.SuspensionFailure, false);
                            SetActive(_descRetarderAbsAsrOthers.WheelMisalingnment, false);
                        }
                    }
                }
                else if(Breakdown.Id.BrakeFailure == ((Breakdown.Breakdown)dataBusObject.Value).Id)
                {
                    // Brake and steering failures are cached for DisplayIndicators and drawn
                    // without the visibility test used by the four cases above.
                    serviceBrakeState = breakDownState;
                    SetActive(_descRetarderAbsAsrOthers.ServiceBrake, breakDownState);
                }
                else if (Breakdown.Id.SteeringBroken == ((Breakdown.Breakdown)dataBusObject.Value).Id)
                {
                    steeringSystemState = breakDownState;
                    SetActive(_descRetarderAbsAsrOthers.SteeringSystemFailure, breakDownState);
                }
            }
        }
    }

    public class TPRPMHandler : GenericPanelHandler
    {
        /// <summary>
        /// Descriptor holding the RPM needle. It is fetched before the base setup runs.
        /// </summary>
        private HDES_TP_RPM _descRPM;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descRPM = GetComponent<HDES_TP_RPM>();
            base.InitializeComponent(screen, descriptor);
            if (_descRPM.RPMNeedle.Pivot != null)
                RegisterNeedle(_descRPM.RPMNeedle, () => NeedleValueFor(DataBusKey.RPM));
        }
    }

}
