/*
 * Counts and reports collisions from the Algoryx rigidbody's OnAlgoryxCollision event, split into
 * cone collisions and other collisions. Init registers counters, and only when the main vehicle's
 * rigidbody is an AlgoryxVehicleRigidbody does it subscribe and create the FilteredSignalEdge;
 * without one, nothing is reported. A contact without a gate tag sets id and holds _isInfringing
 * true for CooldownTime seconds. Update feeds that flag into the filter, whose OnHigh calls
 * FireInfractionEvent to count the current id, and IsInfringing reports the filter's raw signal.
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
    public class AlgoryxCollisionInfraction : InfractionMonobehaviour
    {
        [System.Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public InfractionId InfractionId;
        }
        
        /// <summary>
        /// One counter per infraction id, registered in Init and cleared and nulled in Dispose.
        /// </summary>
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();
        public List<TagInfractionId> TagsToCheck;
        public float TimeToLowColdDownTime;
        public float TimeToHigh;
        /// <summary>
        /// Seconds that _isInfringing stays true after a contact; further contacts inside this
        /// window are not queued.
        /// </summary>
        public float CooldownTime = 4f;

        private IVehicleService _vehicleService;
        private bool _isInfringing;
        private bool _infractionSent;
        private FilteredSignalEdge flankedCollisionSignalEdge;
        private AlgoryxVehicleRigidbody _algoryxVehicleRigidBody;

        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }

        public override int EventCount
        {
            get
            {
                // Returns 0 before Init; otherwise it returns the count for the last id set.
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
            _countDictionary.Add(InfractionId.Collision, 0);
            // Registered with a counter, although nothing in this class sets id to it.
            _countDictionary.Add(InfractionId.InstructorCollision, 0);
            _countDictionary.Add(InfractionId.ConeCollision, 0);
            // Dictionary.Add throws on existing keys, so Init may run only once; ids already added
            // are skipped.
            foreach (TagInfractionId tagInfraction in TagsToCheck)
            {
                if(!_countDictionary.ContainsKey(tagInfraction.InfractionId))
                    _countDictionary.Add(tagInfraction.InfractionId, 0);
            }

            // Null if the rigidbody component is another IVehicleRigidbody type.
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
            // A contact carrying either gate tag is ignored, even when it also carries other tags.
            if (tags.Contains(Tags.GateInside) || tags.Contains(Tags.GateOutside))
                return;

            // A contact tagged Cone counts as a cone collision even if it has other tags too.
            if (tags.Contains(Tags.Cone))
                id = InfractionId.ConeCollision;
            else
                id = InfractionId.Collision;

            // id is overwritten even while a window is open, so the count goes to whichever id is
            // current when the filter fires. Example: a cone hit at 0 s and a wall hit at 1 s,
            // with the filter rising after that, count one Collision and no ConeCollision.
            if (!_infractionSent)
            {
                _infractionSent = true;
                _isInfringing = true;
                StartCoroutine(SetInfractionToFalse());
            }
        }

        IEnumerator SetInfractionToFalse()
        {
            // Default 4 s; during this time new contacts only change id.
            yield return new WaitForSeconds(CooldownTime);
            _isInfringing = false;
            _infractionSent = false;
        }

        IEnumerator SetTriggerInfractionToFalse()
        {
            yield return new WaitForSeconds(0.05f);
            _isInfringing = false;
            _infractionSent = false;
        }

        void Update()
        {
            // Skipped if no Algoryx rigidbody was found, since the filter stays null.
            flankedCollisionSignalEdge?.Update(_isInfringing);
        }

        void OnEnable()
        {
            // No filter exists without an Algoryx rigidbody, so there is nothing to attach to.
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
            // Only ids registered in Init are counted; the base event fires regardless.
            if (_countDictionary.ContainsKey(id))
                _countDictionary[id]++;
            base.FireInfractionEvent();
        }
        public override void Dispose()
        {
            _countDictionary.Clear();
            _countDictionary = null;
            // The collision handler was attached only when the Algoryx rigidbody was found, so it
            // is removed under the same condition.
            if (_initialized && _algoryxVehicleRigidBody != null)
            {
                _algoryxVehicleRigidBody.OnAlgoryxCollision -= OnAlgoryxCollisionDetected;
            }
            base.Dispose();
        }
    }
}
