/*
 * Turns the main vehicle's physics contacts into collision infractions and counts events per
 * infraction id, choosing the id from the hit object's tags, layer or remote ownership. Three
 * rigidbody events feed it: solid collisions, raw contacts with mine-crusher objects, and trigger
 * overlaps with cones. Each handler sets the shared _isInfringing flag and starts a coroutine that
 * clears it after a cooldown, while _infractionSent blocks further hits until then. Update feeds
 * the flag into an edge filter built from TimeToHigh and TimeToLowColdDownTime, whose OnHigh fires
 * the event; the overridden FireInfractionEvent then increments the count for the current id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class CollisionInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Inspector entry that pairs a tag with the infraction id reported when a solid collision
        /// hits an object carrying that tag.
        /// </summary>
        [Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public InfractionId InfractionId;
        }

        // Use to express tag specialization for collisions
        // Ex: For a Cone specialize collision infraction, the tag is Tags.Cone and infraction type is ConeCollision
        public List<TagInfractionId> TagsToCheck;

        /// <summary>
        /// Passed with TimeToHigh as the two timing arguments of the edge filter in Init.
        /// </summary>
        public float TimeToLowColdDownTime;
        public float TimeToHigh;

        /// <summary>
        /// Cached waits: 1 s after a solid or raw collision and 0.05 s after a cone trigger, before
        /// another hit can raise the flag.
        /// </summary>
        private readonly WaitForSeconds setInfractionToFalseCooldown = new WaitForSeconds(1f);
        private readonly WaitForSeconds triggerInfractionToFalseCooldown = new WaitForSeconds(.05f);
        /// <summary>
        /// Per-id event counts; ids not added in Init are never counted.
        /// </summary>
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

        private IVehicleService vehicleService;
        private IVehicleSpawnerService vehicleSpawnerService;
        private IVehicle _query;
        private bool _isInfringing;
        private bool _infractionSent;

        private int pUserVehicleLayer;
        int pGroundLayer;
        int pGroundTerrainLayer;

        FilteredSignalEdge flankedCollisionSignalEdge;
        private int _pSandTerrainLayer;

        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }

        /// <summary>
        /// Count for the id of the most recent hit, or 0 before Init has seeded the dictionary.
        /// </summary>
        public override int EventCount => _countDictionary.Count == 0 ? 0 : _countDictionary[id];

        [Inject]
        private void Inject(IVehicleService vehicle, IVehicleSpawnerService vehicleSpawner)
        {
            vehicleSpawnerService = vehicleSpawner;
            vehicleService = vehicle;
        }

        public override void Init()
        {
            // Layer indices resolved once by name; NameToLayer returns -1 for an unknown name,
            // which matches no object's layer.
            pUserVehicleLayer = LayerMask.NameToLayer("P_UserVehicle");
            _pSandTerrainLayer = LayerMask.NameToLayer("P_SandTerrain");
            pGroundLayer = LayerMask.NameToLayer("P_Ground");
            pGroundTerrainLayer = LayerMask.NameToLayer("P_GroundTerrain");
            // Collision and InstructorCollision are seeded first, and repeated ids from
            // TagsToCheck are skipped so Add never meets a duplicate key.
            _countDictionary.Add(InfractionId.Collision, 0);
            _countDictionary.Add(InfractionId.InstructorCollision, 0);
            foreach (TagInfractionId tagInfractionId in TagsToCheck)
            {
                if (!_countDictionary.ContainsKey(tagInfractionId.InfractionId))
                    _countDictionary.Add(tagInfractionId.InfractionId, 0);
            }

            _query = vehicleService.MainVehicle.Dynamics;
            // Handlers and the filter exist only when the main vehicle has dynamics; otherwise
            // Update's null-conditional call does nothing and IsInfringing stays false.
            if (_query != null)
            {
                _query.VehicleRigidbody.OnVehicleCollision += OnCollisionDetected;
                _query.VehicleRigidbody.OnVehicleRawCollision += OnRawCollisionDetected;
                _query.VehicleRigidbody.OnVehicleTrigger += OnTriggerDetected;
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

        private void OnTriggerDetected(Collider obj)
        {
            GameObject go = obj.gameObject;
            // Ground, ground-terrain and sand-terrain overlaps are ignored, as are objects tagged
            // "Carriable".
            if (go.layer == pGroundLayer || go.layer == pGroundTerrainLayer || go.layer == _pSandTerrainLayer) return;
            if (go.CompareTag("Carriable")) return;
            if (go.GetComponentInParent<MultiTag>() && go.HasTag(Tags.Cone))
            {
                // Requires a ConeCollision entry in TagsToCheck, because the id is read from the
                // entry that Find returns.
                id = TagsToCheck.Find(x => x.InfractionId == InfractionId.ConeCollision).InfractionId;
                if (!_infractionSent)
                {
                    _infractionSent = true;
                    _isInfringing = true;
                    StartCoroutine(SetTriggerInfractionToFalse());
                }
            }
				
        }

        private void OnCollisionDetected(CollisionData obj)
        {
            GameObject go = obj.LastContactedCollider.gameObject;
            if (go.layer == pGroundLayer || go.layer == pGroundTerrainLayer || go.layer == _pSandTerrainLayer) return;
            if (go.CompareTag("Carriable")) return;
            // Only objects with a MultiTag in their parents go through tag matching.
            if (go.GetComponentInParent<MultiTag>())
            {
                // The first entry whose tag matches sets id and stops; each non-matching entry
                // sets Collision, so no match ends as Collision. With entries for tags A then B, a
                // hit on a B-tagged object sets Collision, then B's id, and stops. An empty list
                // leaves id at its previous value.
                foreach (TagInfractionId tagInfractionId in TagsToCheck)
                {
                    if (go.HasTag(tagInfractionId.Tag))
                    {
                        id = tagInfractionId.InfractionId;
                        break;
                    }

                    id = InfractionId.Collision;
                }

                if (go.HasTag(Tags.Train))
                {
                    // Two seconds later, a vehicle spawn is requested and the train's rigidbody
                    // object is deactivated.
                    StartCoroutine(SpawnOnCollisionWithTrain(go, 2));
                }
            }
            else if (go.layer == pUserVehicleLayer && vehicleService.IsRemoteVehicle(go.transform))
            {
                id = InfractionId.InstructorCollision;
            }
            else
            {
                id = InfractionId.Collision;
            }

            // id is updated on every contact, but only the first contact in a window raises the
            // flag. Later contacts in the same window can still change which id is counted when
            // the filter fires.
            if (!_infractionSent)
            {
                _infractionSent = true;
                _isInfringing = true;
                StartCoroutine(SetInfractionToFalse());
            }
        }

        private void OnRawCollisionDetected(Collider obj)
        {
            // Raw contacts are ignored while a window is open. Only colliders whose own object
            // carries a MultiTag with MineCrusher count; parents are not searched.
            if (_infractionSent) return;

            var multitag = obj.GetComponent<MultiTag>();
            if (multitag != null && multitag.ContainsTag(Tags.MineCrusher))
            {
                id = InfractionId.Collision;
                _infractionSent = true;
                _isInfringing = true;
                StartCoroutine(SetInfractionToFalse());

            }        
        }

        IEnumerator SpawnOnCollisionWithTrain(GameObject go, float time)
        {
            yield return new WaitForSeconds(time);
            Rigidbody trainRigidbody = go.GetComponentInParent<Rigidbody>();
            // A train object with no rigidbody in its parents produces no spawn request.
            if (trainRigidbody == null) yield break;
            vehicleSpawnerService.RequestSpawn();
            trainRigidbody.gameObject.SetActive(false);
        }

        IEnumerator SetInfractionToFalse()
        {
            yield return setInfractionToFalseCooldown;
            // Clearing both flags lets the next contact raise the flag again.
            _isInfringing = false;
            _infractionSent = false;
        }

        IEnumerator SetTriggerInfractionToFalse()
        {
            yield return triggerInfractionToFalseCooldown;
            _isInfringing = false;
            _infractionSent = false;
        }

        // Update is called once per frame
        void Update()
        {
            flankedCollisionSignalEdge?.Update(_isInfringing);
        }

        void OnEnable()
        {
            // Before Init has found the dynamics there is no filter to attach to. After that,
            // re-enabling reattaches the handler that OnDisable removed.
            if (_query == null)
                return;
            flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
        }

        void OnDisable()
        {
            flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
        }

        protected override void FireInfractionEvent()
        {
            // Ids missing from the dictionary are not counted, but the event is still raised.
            if (_countDictionary.ContainsKey(id))
                _countDictionary[id]++;
            base.FireInfractionEvent();
        }

        public override void Dispose()
        {
            // Counts are dropped before the rigidbody events are detached; EventCount cannot be
            // read after this.
            _countDictionary.Clear();
            _countDictionary = null;
            if (_initialized && _query != null)
            {
                _query.VehicleRigidbody.OnVehicleCollision -= OnCollisionDetected;
                _query.VehicleRigidbody.OnVehicleTrigger -= OnTriggerDetected;
                _query.VehicleRigidbody.OnVehicleRawCollision -= OnRawCollisionDetected;

            }

            base.Dispose();
        }

    }
}
