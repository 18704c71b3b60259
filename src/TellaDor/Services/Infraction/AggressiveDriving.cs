/*
 * Flags harsh driving by weighting the absolute longitudinal (z) and lateral (x) raw
 * accelerations, each divided by 9.81 to express it in g, and testing whether their sum exceeds a
 * threshold on every frame. Init must run first: it fetches the sensor from the main vehicle and
 * builds the edge filter whose OnHigh raises the infraction event. IsInfringing reads the filter's
 * RawSignal.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class AggressiveDriving : InfractionMonobehaviour
    {
        private ISensorController sensor;
        private IVehicleService vehicleService;
        FilteredSignalEdge flankedAggressiveDriving;

        /// <summary>
        /// Per-axis weights and the limit for the weighted sum; the lateral axis weighs less than
        /// the longitudinal one by default.
        /// </summary>
        [SerializeField]
        private float longAccCoeff = 21f, latAccCoeff = 16f, discomfortThreshold = 20;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }
     
        public override void Init()
        {
            sensor= vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();

            flankedAggressiveDriving = new FilteredSignalEdge();
            flankedAggressiveDriving.OnHigh += OnAggressiveDrivingDetected;
            _initialized = true;

        }

        void OnAggressiveDrivingDetected()
        {
            FireInfractionEvent();
        }

        // Update is called once per frame
        void Update()
        {
            // Until Init runs there is no sensor or filter to use.
            if (!_initialized) return;
            var lonAcc = longAccCoeff * Mathf.Abs(sensor.AccelerationRaw.z) / 9.81f;
            var latAcc = latAccCoeff * Mathf.Abs(sensor.AccelerationRaw.x)/ 9.81f;
            // With the defaults, 0.5 g of braking gives 21 × 0.5 = 10.5 and 0.7 g of cornering
            // gives 16 × 0.7 = 11.2, so the sum of 21.7 is over 20 and the sample is true.
            var aggressiveDriving = (lonAcc + latAcc) > discomfortThreshold;
            flankedAggressiveDriving.Update(aggressiveDriving);
            
        }

        public override bool IsInfringing()
        {
            return flankedAggressiveDriving != null && flankedAggressiveDriving.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedAggressiveDriving.OnHigh -= OnAggressiveDrivingDetected;
            base.Dispose();
        }
    }
}
