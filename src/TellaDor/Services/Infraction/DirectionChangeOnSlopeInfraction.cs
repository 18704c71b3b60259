/*
 * Flags a change of heading by more than MaxTurnAngle degrees while the pitch exceeds
 * SlopeDegrees. When Update sees the slope and no check or cooldown is running, it records the
 * current yaw and starts a coroutine. The coroutine compares yaw against that value at each end of
 * frame until the slope ends or an infraction fires. Firing starts a realtime cooldown during
 * which no new check begins, and leaving the slope clears the cooldown and infringing flags early.
 */
using System.Collections;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DirectionChangeOnSlopeInfraction : InfractionMonobehaviour
    {
        public float SlopeDegrees = 5;
        public float MaxTurnAngle = 30;
        public float CooldownTimeInSeconds = 5;

        private IVehicleService _vehicleService;
        private WaitForEndOfFrame _waitEndOfFrame;

        private bool _isInfringing = false;
        private bool _isCoolingDown = false;
        private bool _isChecking = false;
        
        private IInclinometer _inclinometer;
        private ISteer _steer;
        private GameObject _vehicleModel;
        private float _initialCheckRotation;
        
        [Inject]
        private void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // Disabled until Init has fetched the inclinometer and model that Update reads.
            enabled = false;
        }

        public override void Init()
        {
            var query = _vehicleService.MainVehicle.Dynamics;
            _vehicleModel = _vehicleService.MainVehicle.Model3D;
            _inclinometer = query.GetInteriorComponent<IInclinometer>();
            _steer = query.GetInteriorComponent<ISteer>();
            _waitEndOfFrame = new WaitForEndOfFrame();

            enabled = true;
            _initialized = true;
        }

        private IEnumerator CheckInfraction()
        {
            _isChecking = true;
            // The loop ends after an infraction, or once the pitch magnitude falls to SlopeDegrees
            // or below. Yaw is tested after each wait.
            while (!_isInfringing && Mathf.Abs(_inclinometer.Pitching) > SlopeDegrees)
            {
                yield return _waitEndOfFrame;
                // DeltaAngle gives the shortest signed difference, so wrapping past 0/360 is
                // handled. A start of 350° and a current 25° give 35°, which is over 30°, so the
                // check fires.
                if (Mathf.Abs(Mathf.DeltaAngle(_initialCheckRotation, _vehicleModel.transform.rotation.eulerAngles.y)) > MaxTurnAngle)
                {
                    _isInfringing = true;
                    FireInfractionEvent();
                    StartCoroutine(StartCoolingDown());
                }
            }

            _isChecking = false;
        }

        private IEnumerator StartCoolingDown()
        {
            _isCoolingDown = true;
            // A realtime wait, so the cooldown is unaffected by Time.timeScale.
            yield return new WaitForSecondsRealtime(CooldownTimeInSeconds);
            _isCoolingDown = false;
            _isInfringing = false;
        }
        
        // Update is called once per frame
        void Update()
        {
            // Only one check runs at a time.
            if (_isChecking)
            {
                return;
            }
            
            if (Mathf.Abs(_inclinometer.Pitching) > SlopeDegrees)
            {
                if (_isCoolingDown)
                {
                    return;
                }

                _initialCheckRotation = _vehicleModel.transform.rotation.eulerAngles.y;
                StartCoroutine(CheckInfraction());
            }
            else
            {
                // Leaving the slope ends any cooldown early, so the next climb is checked at once.
                _isCoolingDown = false;
                _isInfringing = false;
            }
        }
        
        public override bool IsInfringing()
        {
            return _isInfringing;
        }
    }
}
