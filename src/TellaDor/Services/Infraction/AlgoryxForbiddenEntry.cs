/*
 * Raises a forbidden-entry infraction when the vehicle touches the outside gate sensor and then
 * the inside one. The order is tracked through the Algoryx rigidbody's collision tags.
 * OnAlgoryxCollisionDetected runs a gateStatus state machine over Out, Entering and Exiting. The
 * outside-then-inside sequence holds _isInfringing true for CooldownTime seconds, and Update feeds
 * that flag into a FilteredSignalEdge whose OnHigh calls FireInfractionEvent under the
 * ForbiddenEntry id. Without an AlgoryxVehicleRigidbody no filter is created and nothing is
 * reported.
 */
using System.Collections;
using System.Collections.Generic;
using VehicleDynamics;
using VehicleDynamics.Components;
using UnityEngine;
using Zenject;
using System.Linq;
using agxCollide;

namespace TellaDor.Services.Infraction
{
    public class AlgoryxForbiddenEntry : InfractionMonobehaviour
    {
        [System.Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public InfractionId InfractionId;
        }
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();
        public List<TagInfractionId> TagsToCheck;
        public float TimeToLowColdDownTime;
        public float TimeToHigh;
        public float CooldownTime = 4f;

        private IVehicleService _vehicleService;
        private bool _isInfringing;
        private bool _infractionSent;
        private FilteredSignalEdge flankedCollisionSignalEdge;
        private AlgoryxVehicleRigidbody _algoryxVehicleRigidBody;
        [SerializeField]
		private EgateStatus gateStatus;
        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }

        public override int EventCount
        {
            get
            {
                if (_countDictionary.Count != 0)
                    return _countDictionary[id];
                else
                    return 0;
            }
        }

        [Inject]
        void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }

        public override void Init()
        {
            _countDictionary.Add(InfractionId.ForbiddenEntry, 0);
            // id is set here and never changed, so every count goes to ForbiddenEntry.
            this.id = InfractionId.ForbiddenEntry;
            // Extra ids from TagsToCheck get counters, but only ForbiddenEntry is ever incremented
            // by this class.
            foreach (TagInfractionId tagInfraction in TagsToCheck)
            {
                if(!_countDictionary.ContainsKey(tagInfraction.InfractionId))
                    _countDictionary.Add(tagInfraction.InfractionId, 0);
            }

            _algoryxVehicleRigidBody = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>() as AlgoryxVehicleRigidbody;
            if (_algoryxVehicleRigidBody != null)
            {
                _algoryxVehicleRigidBody.OnAlgoryxCollision += OnAlgoryxCollisionDetected;
                flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
                flankedCollisionSignalEdge.Update(false);
                flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
            }

            _initialized = true;
        }

        void OnCollisionSignalEdgeDetected()
        {
            FireInfractionEvent();
        }

        private void OnAlgoryxCollisionDetected(GeometryContact obj, Tags[] tags)
        {
            {
			switch (gateStatus)
			{
				case EgateStatus.Out:
					// The first contact sets the direction: outside first means Entering and
					// inside first means Exiting. Either one schedules a 4-second reset to Out
					// unless a reset is already pending, in which case the earlier timer is kept.
					if (tags.Contains(Tags.GateOutside))
					{
						gateStatus = EgateStatus.Entering;
						if (!IsInvoking("ResetGateStatus"))
							Invoke("ResetGateStatus", 4f);
					}
					else if(tags.Contains(Tags.GateInside))
					{
						gateStatus = EgateStatus.Exiting;
						if (!IsInvoking("ResetGateStatus"))
							Invoke("ResetGateStatus", 4f);
					}
					break;
				case EgateStatus.Entering:
					// Example: an outside tag at 0 s and an inside tag at 2 s raise the
					// infraction. If the inside tag arrives after the 4-second reset has returned
					// the state to Out, Exiting starts instead and nothing is raised.
					if (tags.Contains(Tags.GateInside))
					{
						// While an earlier infraction window is still open, the state stays
						// Entering.
						if (!_infractionSent)
						{	
							gateStatus = EgateStatus.Out;
							this._infractionSent = true;
							this._isInfringing = true;
							StartCoroutine(SetInfractionToFalse());
						}
					}
					else if(tags.Contains(Tags.GateOutside))
					{
						// Touching the outside sensor again while Entering drops back to Out
						// without an infraction.
						gateStatus = EgateStatus.Out;
					}
					break;
				case EgateStatus.Exiting:
					// Exiting clears on the next contact with either sensor, so
					// inside-then-outside never raises.
					if (tags.Contains(Tags.GateOutside) || tags.Contains(Tags.GateInside))
					{
						gateStatus = EgateStatus.Out;
					} 
					break;
				default:
					gateStatus = EgateStatus.Out;
					break;

			}
            
            }
        }

        /// <summary>
        /// Called by name through Invoke and IsInvoking, so the method name must match those
        /// strings.
        /// </summary>
        private void ResetGateStatus()
		{
			gateStatus = EgateStatus.Out;
		}

        IEnumerator SetInfractionToFalse()
        {
			yield return new WaitForSeconds(CooldownTime);
			_isInfringing = false;
			_infractionSent = false;
			// Also returns the gate state to Out once the window ends.
			gateStatus = EgateStatus.Out;
        }

        IEnumerator SetTriggerInfractionToFalse()
        {
            yield return new WaitForSeconds(0.05f);
            _isInfringing = false;
            _infractionSent = false;
        }

        void Update()
        {
            if (flankedCollisionSignalEdge != null)
                flankedCollisionSignalEdge.Update(_isInfringing);
        }

        void OnEnable()
        {
            if (_algoryxVehicleRigidBody == null)
                return;

            flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
        }

        void OnDisable()
        {
            flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
        }

        protected override void FireInfractionEvent()
        {
            if (_countDictionary.ContainsKey(id))
                _countDictionary[id]++;
            base.FireInfractionEvent();
        }
        public override void Dispose()
        {
            _countDictionary.Clear();
            _countDictionary = null;
            if (_initialized && _algoryxVehicleRigidBody != null)
            {
                _algoryxVehicleRigidBody.OnAlgoryxCollision -= OnAlgoryxCollisionDetected;
            }
            base.Dispose();
        }
    }
}
