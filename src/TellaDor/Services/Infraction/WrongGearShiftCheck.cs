/*
 * Start asks the vehicle service to call OnVehicleReady, which caches the main vehicle's engine,
 * gearbox and input and records its current gear. Until that happens the gearbox is null and
 * Update returns at once. After that, each frame compares the gearbox's gear with the gear seen on
 * the frame before.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Sets the infraction of its InfractionFSM when the running engine's manual gearbox goes into
    /// a gear other than neutral with the clutch up (under 0.2).
    /// </summary>
    public class WrongGearShiftCheck : MonoBehaviour
    {
        [Inject] private IVehicleService _vehicleService;

        private InfractionFSM _infraction;
        private IEngine _engine;
        private IGearbox _gearbox;
        private IVehicleInput _input;
        private int _gear;

        private void Start()
        {
            _infraction = GetComponent<InfractionFSM>();
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            var vehicle = _vehicleService.MainVehicle.Dynamics;
            _engine = vehicle.GetInteriorComponent<IEngine>();
            _gearbox = vehicle.GetInteriorComponent<IGearbox>();
            _input = vehicle.GetInteriorComponent<IVehicleInput>();
            // Recording the starting gear here keeps the gear the vehicle starts in from counting
            // as a shift on the first Update.
            _gear = _gearbox.Gear();
        }

        private void Update()
        {
            if (_gearbox == null)
            {
                return;
            }
            int gear = _gearbox.Gear();
            // Only a change of gear can set the infraction, so staying in a gear with the clutch
            // up does not set it again frame after frame.
            if (gear != _gear && gear != 0 && _engine.IsWorking() && _gearbox.IsManual() && _input.ClutchPedal() < 0.2f)
            {
                _infraction.SetInfraction(true);
            }
            _gear = gear;
        }
    }
}
