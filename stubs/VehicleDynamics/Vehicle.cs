// Stand-in for the vehicle physics: one body (its contacts raised as collision and trigger events) whose interior components (ignition, engine, manual or automatic gearbox, pedals, brakes, wheels, fuel tank, breakdowns, sensors) hold the state that the input changes (the cockpit's key, hand brake lever, gear lever and gearbox selector holding their positions), with the simplest rule from pedals and gear to speed and rpm.
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;

namespace VehicleDynamics
{
    public partial class Vehicle : VehicleBase, IVehicle, IVehicleRigidbody, IVehicleTransform, IEngine, IGearbox, IVehicleInput, IInclinometer, ISteer, ISensorController,
        IIgnitionController, IVehicleBrakes, IWheels, IFuelTank, IBreakdownController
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
        public float mass = 1500f;
        /// <summary>
        /// Top speed of each gear step, in m/s: gear 2 tops out at twice this.
        /// </summary>
        public float speedPerGear = 8f;
        public float idleRpm = 800f;
        public float maxRpm = 6000f;
        /// <summary>
        /// Fuel in the tank and its size, in litres, and what the engine burns at full rpm, in
        /// litres per hour.
        /// </summary>
        public float fuel = 50f;
        public float fuelCapacity = 50f;
        public float litresPerHourAtMaxRpm = 20f;
        /// <summary>
        /// The gearbox picks the gear itself from its mode (D, N, R) and the speed; the cockpit's
        /// AutomaticMode switch turns it on and off.
        /// </summary>
        public bool automatic;
        /// <summary>
        /// The ground under every wheel: the ground material manager's for the ground collider
        /// below the vehicle, once a manager is set and a ground is there.
        /// </summary>
        public GroundMaterial groundMaterial = new GroundMaterial();
        private GroundMaterialHit _groundHit;

        [Inject]
        private IInputService _input;

        private int _throttleAction, _brakeAction, _clutchAction, _gearUpAction, _gearDownAction, _ignitionAction, _keyOnAction, _handBrakeAction, _startAction;
        private readonly Dictionary<int, Action<InputEventData>> _pressed = new Dictionary<int, Action<InputEventData>>();
        private readonly Dictionary<int, Action<InputEventData>> _released = new Dictionary<int, Action<InputEventData>>();
        private GearboxAutomaticGear _automaticMode = GearboxAutomaticGear.N;
        private bool _reducer;
        private float _throttle, _brake, _clutch, _speed, _distance;
        private Vector3 _force;
        private int _gear;
        private bool _engineOn, _keyOn, _handBrake, _noFuel;
        private Vector3 _acceleration;
        private readonly Dictionary<int, Id> _breakdownActions = new Dictionary<int, Id>();
        private readonly HashSet<Id> _breakdowns = new HashSet<Id>();
        private int _restoreAction;

        public event Action<Breakdown.Breakdown> OnBrokendown;
        public event Action<Breakdown.Breakdown> OnRepaired;
        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;

        public IVehicleRigidbody VehicleRigidbody => this;

        public VehicleBase VehicleBase => this;

        public T GetInteriorComponent<T>() where T : class => this as T ?? GetComponent<T>();

        public float Mass => mass;

        /// <summary>
        /// A force in the vehicle's frame; its forward part speeds the vehicle up or slows it
        /// down in the next update.
        /// </summary>
        public void AddRelativeForce(Vector3 force) => _force += force;

        public float SpeedInKilometersPerHour() => Mathf.Abs(_speed) * 3.6f;

        public float SpeedInMeterPerSecond() => Mathf.Abs(_speed);

        public IVehicleTransform VehicleTransform => this;

        public Vector3 Position => transform.position;

        public Transform Transform => transform;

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

        public bool IsManual() => !automatic;

        public GearboxAutomaticGear GetAutomaticMode() => _automaticMode;

        /// <summary>
        /// The key held at the start (the ignition button or the cockpit's key start, Key2, held)
        /// with the engine running is in Ignite.
        /// </summary>
        public IgnitionState Status => _engineOn ? (_input.GetButton(_ignitionAction) || _input.GetButton(_startAction) ? IgnitionState.Ignite : IgnitionState.Drive) : _keyOn ? IgnitionState.On : IgnitionState.Off;

        public float FrontBrake => _brake;

        public float RearBrake => _brake;

        public bool HandBrake => _handBrake;

        public float FillRate => fuel / fuelCapacity;

        public float DistanceTraveled => _distance;

        public IWheelState[] WheelStates()
        {
            var states = new IWheelState[wheelCount];
            for (int i = 0; i < wheelCount; i++)
            {
                states[i] = new WheelState { groundMaterial = groundMaterial, angularVelocity = _speed / wheelRadius };
            }
            return states;
        }

        public float Throttle() => _throttle;

        public float Brake() => _brake;

        public float ClutchPedal() => _clutch;

        public bool IsBraking() => _brake > 0f || _handBrake;

        public bool IsHiddenBrake() => false;

        public float Pitching => -transform.rotation.eulerAngles.x;

        public float Rolling => -transform.rotation.eulerAngles.z;

        public float Grade => Mathf.Tan(Pitching * Mathf.Deg2Rad) * 100f;

        public Vector3 AccelerationRaw => _acceleration;

        private void Start()
        {
            _throttleAction = _input.GetActionId("Throttle");
            _brakeAction = _input.GetActionId("Brake");
            _clutchAction = _input.GetActionId("Clutch");
            _gearUpAction = _input.GetActionId("GearUp");
            _gearDownAction = _input.GetActionId("GearDown");
            _ignitionAction = _input.GetActionId("Ignition");
            _keyOnAction = _input.GetActionId("KeyOn");
            _handBrakeAction = _input.GetActionId("HandBrake");
            _startAction = _input.GetActionId("Key2");
            _input.SubscribeButtonPressed(OnGearUp, _gearUpAction);
            _input.SubscribeButtonPressed(OnGearDown, _gearDownAction);
            _input.SubscribeButtonPressed(OnIgnition, _ignitionAction);
            _input.SubscribeButtonPressed(OnKeyOn, _keyOnAction);
            _input.SubscribeButtonPressed(OnHandBrake, _handBrakeAction);
            _restoreAction = _input.GetActionId("Restore");
            _input.SubscribeButtonPressed(OnRestore, _restoreAction);
            Lever("Key1", data => _keyOn = true, data => _keyOn = _engineOn = false);
            Lever("Key2", data => _engineOn = fuel > 0f && !_breakdowns.Contains(Id.EngineFailure), null);
            Lever("HandbrakeParking", data => _handBrake = true, data => _handBrake = false);
            Lever("GearN", data => _gear = 0, null);
            Lever("GearR", data => _gear = -1, null);
            for (int gear = 1; gear <= 6; gear++)
            {
                int position = Mathf.Min(gear, maxGear);
                Lever("Gear" + gear, data => _gear = position, null);
            }
            Lever("AutomaticMode", data => automatic = true, data => automatic = false);
            Lever("Drive", data => Select(GearboxAutomaticGear.D, false), null);
            Lever("DriveReducer", data => Select(GearboxAutomaticGear.D, true), null);
            Lever("Neutral", data => Select(GearboxAutomaticGear.N, false), null);
            Lever("Reverse", data => Select(GearboxAutomaticGear.R, false), null);
            Lever("ReverseReducer", data => Select(GearboxAutomaticGear.R, true), null);
            foreach (Id id in Enum.GetValues(typeof(Id)))
            {
                int action = _input.GetActionId("Breakdown" + id);
                if (id != Id.NoFuel && action >= 0)
                {
                    _breakdownActions[action] = id;
                    _input.SubscribeButtonPressed(OnBreakdown, action);
                }
            }
        }

        private void OnDestroy()
        {
            _input.UnsubscribeButtonPressed(OnGearUp, _gearUpAction);
            _input.UnsubscribeButtonPressed(OnGearDown, _gearDownAction);
            _input.UnsubscribeButtonPressed(OnIgnition, _ignitionAction);
            _input.UnsubscribeButtonPressed(OnKeyOn, _keyOnAction);
            _input.UnsubscribeButtonPressed(OnHandBrake, _handBrakeAction);
            _input.UnsubscribeButtonPressed(OnRestore, _restoreAction);
            foreach (int action in _breakdownActions.Keys)
            {
                _input.UnsubscribeButtonPressed(OnBreakdown, action);
            }
            foreach (var pressed in _pressed)
            {
                _input.UnsubscribeButtonPressed(pressed.Value, pressed.Key);
            }
            foreach (var released in _released)
            {
                _input.UnsubscribeButtonReleased(released.Value, released.Key);
            }
        }

        /// <summary>
        /// A cockpit control that holds its position: what its action's press and release set.
        /// </summary>
        private void Lever(string action, Action<InputEventData> pressed, Action<InputEventData> released)
        {
            int id = _input.GetActionId(action);
            _pressed[id] = pressed;
            _input.SubscribeButtonPressed(pressed, id);
            if (released != null)
            {
                _released[id] = released;
                _input.SubscribeButtonReleased(released, id);
            }
        }

        /// <summary>
        /// The automatic gearbox's selector; the reducer keeps it in its first gear.
        /// </summary>
        private void Select(GearboxAutomaticGear mode, bool reducer)
        {
            _automaticMode = mode;
            _reducer = reducer;
        }

        private void OnCollisionEnter(Collision collision)
        {
            OnVehicleRawCollision?.Invoke(collision.collider);
            OnVehicleCollision?.Invoke(new CollisionData { LastContactedCollider = collision.collider });
        }

        private void OnTriggerEnter(Collider other) => OnVehicleTrigger?.Invoke(other);

        private void OnGearUp(InputEventData data) => _gear = Mathf.Min(_gear + 1, maxGear);

        private void OnGearDown(InputEventData data) => _gear = Mathf.Max(_gear - 1, -1);

        /// <summary>
        /// The engine starts only with fuel in the tank and no engine failure.
        /// </summary>
        private void OnIgnition(InputEventData data) => _engineOn = !_engineOn && fuel > 0f && !_breakdowns.Contains(Id.EngineFailure);

        /// <summary>
        /// A breakdown's action breaks the vehicle down (an engine failure stops the engine).
        /// </summary>
        private void OnBreakdown(InputEventData data)
        {
            Id id = _breakdownActions[data.GetActionId()];
            if (_breakdowns.Add(id))
            {
                _engineOn &= id != Id.EngineFailure;
                OnBrokendown?.Invoke(new Breakdown.Breakdown(id, true));
            }
        }

        /// <summary>
        /// The restore action repairs every breakdown its action caused.
        /// </summary>
        private void OnRestore(InputEventData data)
        {
            foreach (Id id in new List<Id>(_breakdowns))
            {
                _breakdowns.Remove(id);
                OnRepaired?.Invoke(new Breakdown.Breakdown(id, false));
            }
        }

        /// <summary>
        /// The key turned to its first position (on, engine off) or back, a press each way.
        /// </summary>
        private void OnKeyOn(InputEventData data) => _keyOn = !_keyOn;

        private void OnHandBrake(InputEventData data) => _handBrake = !_handBrake;

        /// <summary>
        /// The running engine burns fuel in step with its rpm; an empty tank stops it and breaks
        /// the vehicle down, and fuel put back in repairs it.
        /// </summary>
        private void BurnFuel(float dt)
        {
            if (_engineOn)
            {
                fuel = Mathf.Max(0f, fuel - litresPerHourAtMaxRpm * Rpm() / maxRpm * dt / 3600f);
            }
            if (!_noFuel && fuel <= 0f)
            {
                _noFuel = true;
                _engineOn = false;
                OnBrokendown?.Invoke(new Breakdown.Breakdown(Id.NoFuel, true));
            }
            else if (_noFuel && fuel > 0f)
            {
                _noFuel = false;
                OnRepaired?.Invoke(new Breakdown.Breakdown(Id.NoFuel, false));
            }
        }

        /// <summary>
        /// The engine pushes while in gear with the clutch up, up to the gear's top speed; the
        /// brake, or the hand brake as a full brake, slows the vehicle down to a stop.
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
            if (automatic)
            {
                int top = _reducer ? 1 : maxGear;
                _gear = _automaticMode == GearboxAutomaticGear.D ? Mathf.Clamp(Mathf.FloorToInt(Mathf.Abs(_speed) / speedPerGear) + 1, 1, top) : _automaticMode == GearboxAutomaticGear.R ? -1 : 0;
            }
            float speed = _speed;
            if (_engineOn && _gear != 0 && _clutch < 0.5f && Mathf.Abs(speed) < Mathf.Abs(_gear) * speedPerGear)
            {
                speed += Mathf.Sign(_gear) * _throttle * maxAcceleration * dt;
            }
            speed += _force.z / mass * dt;
            _force = Vector3.zero;
            BurnFuel(dt);
            float braking = (_handBrake ? 1f : _brake) * maxDeceleration * dt;
            speed = Mathf.Abs(speed) <= braking ? 0f : speed - Mathf.Sign(speed) * braking;
            _acceleration = new Vector3(0f, 0f, (speed - _speed) / dt);
            _speed = speed;
            _distance += Mathf.Abs(_speed) * dt / 1000f;
            transform.position += transform.forward * (_speed * dt);
            if (groundMaterialManager != null && Physics.Raycast(transform.position + Vector3.up, Vector3.down, out RaycastHit hit, 3f, LayerMask.GetMask("P_Ground", "P_GroundTerrain", "P_SandTerrain")))
            {
                var groundHit = new GroundMaterialHit { physicMaterial = hit.collider.sharedMaterial };
                groundMaterialManager.GetGroundMaterialCached(this, groundHit, ref _groundHit, ref groundMaterial);
            }
        }

        private class WheelState : IWheelState
        {
            public GroundMaterial groundMaterial { get; set; }

            public float angularVelocity { get; set; }
        }
    }
}
