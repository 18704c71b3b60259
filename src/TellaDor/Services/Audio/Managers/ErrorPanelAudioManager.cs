/*
 * Plays the dashboard error pilot sound when a breakdown written to the data bus reports an engine
 * failure or an empty tank. The engine reference comes from the vehicle-ready callback and is used
 * by OnVehicleBreakdown, which runs on every write to the breakdown key. Each write clears both
 * failure flags and then sets only the one named by that breakdown, so the flags reflect the
 * latest write only.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ErrorPanelAudioManager : BaseAudioManager
    {
        [Inject] private VehicleDynamics.IVehicleService vehicleService = default;
        [Inject] protected IDataBusService databus = default;
        VehicleDynamics.IVehicle vehicle;
        VehicleDynamics.IEngine engine;
        PlayingAudioId Failure;
        private bool _isMotorFailure;
        private bool _isFuelFailure;
        int _keyState = -1;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);

            if (ObjectUtil.IsNotNull(databus))
            {
                databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            }
        }

        private void OnVehicleReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<VehicleDynamics.IEngine>();
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (ObjectUtil.IsNotNull(Failure))
            {
                // Clearing the handle lets the check further down start the error event again for
                // this write.
                Failure = null;
            }

            _isFuelFailure = _isMotorFailure = false;

            if (dataBusObject.Value is Breakdown breakdown)
            {
                var isBrokenDown = breakdown.IsBrokenDown;

                if (breakdown.Id == Id.EngineFailure)
                {
                    _isMotorFailure = isBrokenDown;
                }
                else if (breakdown.Id == Id.NoFuel)
                {
                    _isFuelFailure = isBrokenDown;
                }

                // The sound needs a running engine, or a key state of 0 with the engine off, plus
                // one of the two failures. Any other breakdown id leaves both flags false and
                // plays nothing.
                if (engine.IsWorking() || (_keyState == 0 && !engine.IsWorking()))
                {
                    if (_isMotorFailure || _isFuelFailure)
                    {
                        if (ObjectUtil.IsNull(Failure))
                        {
                            Failure = PlayEvent(AudioConstants.Event.Piloto_Error, vehicleService.MainVehicle.Model3D);
                        }
                    }
                }
            }
        }

        protected override void FinalizeManager()
        {
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            StopEvent(ref Failure, true);
        }
    }
}
