// Stand-in for the vehicle physics: one body whose interior components (ignition, engine, manual gearbox, pedals, sensors) hold the state that the input changes, with the simplest rule from pedals and gear to speed and rpm.
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics
{
    public class Vehicle : VehicleBase, IVehicle, IVehicleRigidbody, IEngine, IGearbox, IVehicleInput, IInclinometer, ISteer, ISensorController,
        IVehicleTransform
    {
        /// <summary>
        /// Highest forward gear; reverse is -1 and neutral 0.
        /// </summary>
        public int maxGear = 5;
        /// <summary>
        /// Acceleration at full throttle and deceleration at full brake, in m/s².
        /// </summary>
        public float maxAcceleration = 3f;
        public float maxDeceleration = 10f;
        /// <summary>
        /// Top speed of each gear step, in m/s: gear 2 tops out at twice this.
        /// </summary>
        public float speedPerGear = 8f;
        public float idleRpm = 800f;
        public float maxRpm = 6000f;

        [Inject]
        private IInputService _input;

        private int _throttleAction, _brakeAction, _clutchAction, _gearUpAction, _gearDownAction, _ignitionAction;
        private float _throttle, _brake, _clutch, _speed;
        private int _gear;
        private bool _engineOn;
        private Vector3 _acceleration;

        public IVehicleRigidbody VehicleRigidbody => this;

        public T GetInteriorComponent<T>() where T : class => this as T;

        public float SpeedInKilometersPerHour() => Mathf.Abs(_speed) * 3.6f;

        public float SpeedInMeterPerSecond() => Mathf.Abs(_speed);

        public IVehicleTransform VehicleTransform => this;

        public Vector3 Position => transform.position;

        public Vector3 Forward => transform.forward;

        public float TheoricalBrakingDistanceInMeters() => _speed * _speed / (2f * maxDeceleration);

        public bool IsWorking() => _engineOn;

        public float Rpm()
        {
            if (!_engineOn)
            {
                return 0f;
            }
            if (_gear == 0 || _clutch >= 0.5f)
            {
                return idleRpm + _throttle * (maxRpm - idleRpm);
            }
            return Mathf.Clamp(Mathf.Abs(_speed) / (Mathf.Abs(_gear) * speedPerGear) * maxRpm, idleRpm, maxRpm);
        }

        public int Gear() => _gear;

        public bool IsManual() => true;

        public float Throttle() => _throttle;

        public float Brake() => _brake;

        public float ClutchPedal() => _clutch;

        public float Pitching => -transform.rotation.eulerAngles.x;

        public Vector3 AccelerationRaw => _acceleration;

        private void Start()
        {
            _throttleAction = _input.GetActionId("Throttle");
            _brakeAction = _input.GetActionId("Brake");
            _clutchAction = _input.GetActionId("Clutch");
            _gearUpAction = _input.GetActionId("GearUp");
            _gearDownAction = _input.GetActionId("GearDown");
            _ignitionAction = _input.GetActionId("Ignition");
            _input.SubscribeButtonPressed(OnGearUp, _gearUpAction);
            _input.SubscribeButtonPressed(OnGearDown, _gearDownAction);
            _input.SubscribeButtonPressed(OnIgnition, _ignitionAction);
        }

        private void OnDestroy()
        {
            _input.UnsubscribeButtonPressed(OnGearUp, _gearUpAction);
            _input.UnsubscribeButtonPressed(OnGearDown, _gearDownAction);
            _input.UnsubscribeButtonPressed(OnIgnition, _ignitionAction);
        }

        private void OnGearUp(InputEventData data) => _gear = Mathf.Min(_gear + 1, maxGear);

        private void OnGearDown(InputEventData data) => _gear = Mathf.Max(_gear - 1, -1);

        private void OnIgnition(InputEventData data) => _engineOn = !_engineOn;

        /// <summary>
        /// The engine pushes while in gear with the clutch up, up to the gear's top speed; the
        /// brake slows the vehicle down to a stop.
        /// </summary>
        private void Update()
        {
            float dt = Time.deltaTime;
            if (dt <= 0f)
            {
                return;
            }
            _throttle = _input.GetAxis(_throttleAction);
            _brake = _input.GetAxis(_brakeAction);
            _clutch = _input.GetAxis(_clutchAction);
            float speed = _speed;
            if (_engineOn && _gear != 0 && _clutch < 0.5f && Mathf.Abs(speed) < Mathf.Abs(_gear) * speedPerGear)
            {
                speed += Mathf.Sign(_gear) * _throttle * maxAcceleration * dt;
            }
            float braking = _brake * maxDeceleration * dt;
            speed = Mathf.Abs(speed) <= braking ? 0f : speed - Mathf.Sign(speed) * braking;
            _acceleration = new Vector3(0f, 0f, (speed - _speed) / dt);
            _speed = speed;
            transform.position += transform.forward * (_speed * dt);
        }
    }
}
