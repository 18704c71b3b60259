/*
 * Reports driving above 50 km/h with the differential lock engaged. Init fetches the rigidbody,
 * builds a filter with zero timing arguments, subscribes to the DifferentialLock data-bus key and
 * then enables Update. Update fires the event directly on the frame the condition turns true and
 * also feeds the condition to the filter, whose RawSignal IsInfringing reports.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DifferentialInfraction : InfractionMonobehaviour
    {
        [Inject]
        protected IDataBusService databus;
        private IVehicleService vehicleService;
        FilteredSignalEdge flankedTraction;
        private UserVehiclePickup userVehicle;
        private IVehicleRigidbody vehicleRigidbody;
        private bool infraction, rdlock;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Update reads the rigidbody and filter, so it stays off until Init has set them.
            enabled = false;
        }

        public override void Init()
        {
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            flankedTraction = new FilteredSignalEdge(0, 0);
            databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, DifferentialLock);
            enabled = true;
            _initialized = true;
        }

        void Update()
        {
            if (rdlock && vehicleRigidbody.SpeedInKilometersPerHour() > 50f)
            {
                // infraction holds the previous frame's result, so the event fires once per rise.
                // With the lock on, accelerating from 40 to 55 km/h fires once at the crossing,
                // stays quiet above 50 km/h, and dropping to 45 km/h re-arms it.
                if (!infraction)
                    FireInfractionEvent();

                infraction = true;
            }
            else
            {
                infraction = false;
            }
            flankedTraction.Update(infraction);
        }

        private void DifferentialLock(DataBusObject dataBusObject)
        {
            if (!_initialized) return;
            // The bus value is unboxed as bool, so this key must carry a bool.
            rdlock = (bool)dataBusObject.Value;
        }

        public override bool IsInfringing()
        {
            return flankedTraction != null && flankedTraction.RawSignal;
        }


        public override void Dispose()
        {
            if (_initialized) //Checks to avoid errors when options are cancelled.
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, DifferentialLock);
            }
            base.Dispose();
        }
    }
}
