/*
 * Plays bus door open and close sounds from data-bus changes and rings the stop bell from two
 * input buttons. The door state and its global audio state are kept in step. Each door has its own
 * set of fields: a toggled open flag, a flag that skips the first notification, a lock held by a
 * 2.5 s coroutine, and a pending flag. Changes that arrive while a door is locked are not lost.
 * They are folded into a single toggle that plays when the lock ends. The open state comes from
 * counting toggles, not from reading the data-bus value.
 */
using System.Collections;
using CommonUtils;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers {
    public class OpenBusDoorAudioManager : BaseAudioManager {
        [Inject]
        private IVehicleService vehicleService;

        [Inject]
        private IDataBusService databus;

        [Inject]
        private IInputService inputService;

        private PlayingAudioId stopRequest;

        /// <summary>
        /// These flags track the front and back doors by flipping on each accepted change. They
        /// start closed, to match the initial Door_Bus_Close state.
        /// </summary>
        private bool open;
        private bool open2;

        private bool initialized1;
        private bool initialized2;

        private bool locked;
        private bool locked2;

        /// <summary>
        /// A change that arrives while the matching door is locked sets its flag. Any number of
        /// such changes during one lock produce just one toggle afterwards.
        /// </summary>
        private bool wannaPlay;
        private bool wannaPlay2;

        private Coroutine co1;
        private Coroutine co2;

        protected override void InitManager() {
            // Without the data bus, nothing is subscribed, so neither the doors nor the stop bell
            // make sound. Buttons 374 and 373 both ring the same bell.
            if (databus.IsNotNull()) {
                databus.SubscribeOnChangeValue(DataBusKey.BusFrontDoor, OpeningMainDoor);
                databus.SubscribeOnChangeValue(DataBusKey.BusBackDoors, OpeningSecondaryDoor);

                inputService.SubscribeButtonPressed(StopRequest, 374);
                inputService.SubscribeButtonPressed(StopRequest, 373);
                
                globalAudioService.SetState(AudioConstants.State.Door_Bus_Close);
            }
        }

        private void OpeningMainDoor(DataBusObject dataBusObject) {
            // The first notification for each door only arms the handler. Later notifications
            // toggle the sound.
            if (!initialized1) {
                initialized1 = true;
                return;
            }

            // Both doors write the same global door state, so the state follows whichever door
            // toggled last.
            if (!locked) {
                open = !open;
                globalAudioService.PlayEvent(open ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door,
                    vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                // Unity runs a coroutine up to its first yield inside StartCoroutine. This means
                // locked is already true when this call returns.
                co1 = this.StartCoroutine(Co_Lock());
            }
            else {
                wannaPlay = true;
            }
        }

        /// <summary>
        /// This mirrors OpeningMainDoor for the back doors, using the second set of fields.
        /// </summary>
        private void OpeningSecondaryDoor(DataBusObject dataBusObject) {
            if (!initialized2) {
                initialized2 = true;
                return;
            }

            if (!locked2) {
                open2 = !open2;
                globalAudioService.PlayEvent(open2 ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door,
                    vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open2 ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);

                co2 = this.StartCoroutine(Co_Lock2());
            }
            else {
                wannaPlay2 = true;
            }
        }

        /// <summary>
        /// Example: a change at 0 s opens the door and locks it until 2.5 s. Changes at 1 s and 2 s
        /// only set wannaPlay. At 2.5 s the door closes once, and a new lock runs until 5 s.
        /// </summary>
        IEnumerator Co_Lock() {
            locked = true;

            yield return new WaitForSeconds(2.5f);

            locked = false;

            // The pending toggle starts a fresh lock, so changes that keep arriving are spaced at
            // least 2.5 s apart.
            if (wannaPlay) {
                open = !open;
                globalAudioService.PlayEvent(open ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door,
                    vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                wannaPlay = false;

                this.StopCoroutine(co1);
                this.StartCoroutine(Co_Lock());
            }

            wannaPlay = false;
        }

        /// <summary>
        /// This is the same lock-and-replay cycle as Co_Lock, for the back doors.
        /// </summary>
        IEnumerator Co_Lock2() {
            locked2 = true;

            yield return new WaitForSeconds(2.5f);

            locked2 = false;

            if (wannaPlay2) {
                open2 = !open2;
                globalAudioService.PlayEvent(open2 ? AudioConstants.Event.Bus_Open_Door : AudioConstants.Event.Bus_Close_Door,
                    vehicleService.MainVehicle.Model3D);
                globalAudioService.SetState(open2 ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                wannaPlay2 = false;

                this.StopCoroutine(co2);
                this.StartCoroutine(Co_Lock2());
            }

            wannaPlay2 = false;
        }

        /// <summary>
        /// The bell handle is overwritten on each press.
        /// </summary>
        private void StopRequest(InputEventData obj) {
            stopRequest = PlayEvent(AudioConstants.Event.Bus_Stop_Bell, vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager() {
            inputService.UnsubscribeButtonPressed(StopRequest, 374);
            inputService.UnsubscribeButtonPressed(StopRequest, 373);
            base.FinalizeManager();
        }
    }
}
