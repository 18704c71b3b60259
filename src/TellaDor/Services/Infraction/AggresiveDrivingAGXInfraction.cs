/*
 * Raises an infraction when the main vehicle's longitudinal or lateral acceleration, read from its
 * AGX accelerometer, exceeds the vehicle's static thresholds while it moves faster than
 * MinSpeedThreshold km/h. Construct disables the component until Init caches the vehicle parts and
 * enables it. Update samples the accelerations and, unless a cool-down is running, starts a
 * CheckInfraction coroutine. A hit fires the event, sets _isInfringing and starts
 * StartCoolingDown, which clears both flags after CooldownTimeInSeconds.
 */
using System.Collections;
using TellaDor;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.AGX;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class AggresiveDrivingAGXInfraction : InfractionMonobehaviour
    {
        public float CooldownTimeInSeconds = 5f;
        public float MinSpeedThreshold = 5f;

        private IStaticInfo _staticInfo;
        private IVehicleService _vehicleService;
        private IVehicleRigidbody _vehicleRigidbody;
        private WaitForEndOfFrame _waitEndOfFrame;
        private AccelerometerAGX _accelerometerAGX;
        private bool _isInfringing;
        private bool _isCoolingDown;

        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // Keeps Update from running before Init has cached the components it reads.
            enabled = false;
        }

        public override void Init()
        
        {
			var dynamic = _vehicleService.MainVehicle.Dynamics;
			_staticInfo = dynamic.GetInteriorComponent<IStaticInfo>();
            _vehicleRigidbody = dynamic.GetInteriorComponent<IVehicleRigidbody>();
            _accelerometerAGX = dynamic.GetInteriorComponent<AccelerometerAGX>();
            _waitEndOfFrame = new WaitForEndOfFrame();
            enabled = true;
            _initialized = true;
        }

        /// <summary>
        /// Compares the accelerations passed in at start, once per frame after end of frame. It
        /// loops until the speed falls to the threshold or any running check has set _isInfringing.
        /// Example: with a threshold x of 3, a longAccAGX of 3.5 fires.
        /// </summary>
        private IEnumerator CheckInfraction(float longAccAGX, float latAccAGX)
        {
            while (!_isInfringing && _vehicleRigidbody.SpeedInKilometersPerHour() > MinSpeedThreshold)
            {
                yield return _waitEndOfFrame;

                // Longitudinal acceleration is compared with the threshold's x and lateral
                // acceleration with its z.
                if (longAccAGX > _staticInfo.MaxAccelerationInfractionThreshold.x || latAccAGX > _staticInfo.MaxAccelerationInfractionThreshold.z)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                    StartCoroutine(StartCoolingDown());
                }
            }
        }

        private IEnumerator StartCoolingDown()
        {
            _isCoolingDown = true;
            // Realtime wait, so the cool-down length does not depend on Time.timeScale.
            yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
            _isCoolingDown = false;
            _isInfringing = false;
        }

        private void Update()
        {
            if(_initialized == false) return;

            // Absolute values make negative accelerations count the same as positive ones; z is
            // read as longitudinal and x as lateral.
            var longAccAGX = Mathf.Abs(_accelerometerAGX.Acceleration.z);
            var latAccAGX = Mathf.Abs(_accelerometerAGX.Acceleration.x);

            if (_isCoolingDown)
                return;
                
            if (_vehicleRigidbody.SpeedInKilometersPerHour() > MinSpeedThreshold)
            {
                // A new coroutine starts on each frame this holds while no cool-down runs, so
                // several checks can be running at the same time.
                StartCoroutine(CheckInfraction(longAccAGX, latAccAGX));
            }
        }

        public override bool IsInfringing()
        {
            return _isInfringing;
        }
    }
}
