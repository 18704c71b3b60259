/*
 * Turns three data-bus light signals (hazard warning, left blinker and right blinker) into a
 * single blinker on/off sound on the main vehicle's model. InitManager subscribes one handler per
 * key, and FinalizeManager removes the same three. Each handler first stores its own flag and then
 * checks all three flags. The on-event plays only when its signal is the only one active, and the
 * off-event only when the other two are inactive. In any other case nothing plays and the sound
 * already running carries on.
 */
using TellaDor.Services.Audio.Config;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BlinkersAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService vehicleService = default;

        [Inject] private IInputService inputService = default;

        [Inject] private IDataBusService dataBus = default;

        /// <summary>
        /// Start and stop events shared by all three signals, so hazards and either turn signal
        /// produce the same sound.
        /// </summary>
        private AudioID blinkerEvent = AudioConstants.Event.Indicadores_On;
        private AudioID blinkerEventOff = AudioConstants.Event.Indicadores_Off;
        /// <summary>
        /// Last value seen for each signal; every handler reads all three to decide whether to
        /// start or stop the sound.
        /// </summary>
        private bool activewarning = false;
        private bool activeleftblink = false;
        private bool activerightblink = false;
        private bool servicebrake = false;

        protected override void InitManager()
        {
            // Without a data bus no handler is subscribed, so the manager stays silent.
            if (ObjectUtil.IsNotNull(dataBus))
            {
                dataBus.SubscribeOnChangeValue(DataBusKey.WarningLights, HandleWarning);

                dataBus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);

                dataBus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
            }
        }

        private void HandleWarning(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                // The flag changes only when the object carries this handler's key; any other key
                // leaves the stored value untouched. The value is cast straight to bool.
                this.activewarning = data.Id.Equals(DataBusKey.WarningLights) ? (bool)data.Value : this.activewarning;

                if (this.activewarning && !this.activeleftblink && !this.activerightblink)
                {
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                }
                else if (!this.activeleftblink && !this.activerightblink)
                {
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
                }
            }
        }

        private void HandleLeftBlinkerLights(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                this.activeleftblink = data.Id.Equals(DataBusKey.LeftBlinkerLights) ? (bool)data.Value : this.activeleftblink;

                // Example: left on alone plays the on-event. If right then turns on, the right
                // handler finds left active, so neither branch holds, no event plays and the
                // running sound continues.
                if (this.activeleftblink && !this.activewarning && !this.activerightblink)
                {
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                }
                else if (!this.activewarning && !this.activerightblink)
                {
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
                }
            }
        }

        private void HandleRightBlinkerLights(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                this.activerightblink = data.Id.Equals(DataBusKey.RightBlinkerLights) ? (bool)data.Value : this.activerightblink;

                if (this.activerightblink && !this.activewarning && !this.activeleftblink)
                {
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                }
                else if (!this.activewarning && !this.activeleftblink)
                {
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
                }
            }
        }

        protected override void FinalizeManager()
        {
            dataBus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, HandleWarning);

            dataBus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);

            dataBus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
        }
    }
}
