/*
 * For each id in the main vehicle's infraction filter, it loads a detector prefab, first one
 * specific to the vehicle and otherwise a shared one, and instantiates it under this service
 * through the container. Every detector event raises the counters for its id and its category
 * before the subscribers are called. FinalizeInScene unhooks and disposes the detectors. The
 * counters are never reset in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Creates the detectors that the main vehicle's infraction filter names (the prefabs
    /// "Infractions/&lt;vehicle&gt;/&lt;id&gt;" of its own, else "Infractions/&lt;id&gt;"), counts their events by id and category and tells the subscribers.
    /// </summary>
    public class InfractionService : MonoService, IInfractionService
    {
        [Inject] private IVehicleService _vehicleService;
        [Inject] private DiContainer _container;

        /// <summary>
        /// Detectors belong to this service: it creates them in InitializeInScene and disposes them
        /// in FinalizeInScene.
        /// </summary>
        private readonly List<InfractionMonobehaviour> _detectors = new List<InfractionMonobehaviour>();
        /// <summary>
        /// A key appears only with a first infraction. Count returns 0 for an absent key.
        /// </summary>
        private readonly Dictionary<InfractionId, int> _countById = new Dictionary<InfractionId, int>();
        private readonly Dictionary<Category, int> _countByCategory = new Dictionary<Category, int>();
        /// <summary>
        /// A single multicast delegate serves all subscribers, so subscribing the same callback
        /// twice means two calls per infraction.
        /// </summary>
        private Action<InfractionEventData> _onInfraction;
        /// <summary>
        /// Only stored and returned here; it starts as true.
        /// </summary>
        private bool _displayInfractions = true;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A true CheckInstance reports failure and returns before any detector is built, so
            // the service stays not ready.
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, (int)ErrorServiceCode.ServiceInstancedTwice, SEVERITY.ERROR, string.Format("Service {0} has been instanced twice", ServiceName));
                return;
            }
            var filter = _vehicleService.StaticInfo.InfractionFilter;
            // A filter that tests false gives no detectors, but the service still becomes ready.
            foreach (var id in filter ? filter.ApplicableInfractions : new List<InfractionId>())
            {
                // The vehicle's own prefab comes first. For example, with MenuKey "Bus" and id
                // Stalled it tries "Infractions/Bus/Stalled", then "Infractions/Stalled".
                var prefab = Resources.Load<GameObject>("Infractions/" + _vehicleService.StaticInfo.MenuKey + "/" + id) ?? Resources.Load<GameObject>("Infractions/" + id);
                // An id without a prefab is only logged, and the other ids still get their
                // detectors.
                if (ObjectUtil.IsNull(prefab))
                {
                    Debug.LogWarning(ServiceName + ": no detector for infraction " + id);
                    continue;
                }
                // Instantiating through the container gives the detector its injections and
                // parents it under this service's transform.
                var detector = _container.InstantiatePrefabForComponent<InfractionMonobehaviour>(prefab, transform);
                // The handler is attached before Init, so an infraction raised during Init is
                // already counted.
                detector.OnInfraction += OnInfraction;
                detector.Init();
                _detectors.Add(detector);
            }
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        private void OnInfraction(InfractionMonobehaviour detector)
        {
            // On the first event Count gives 0 and 1 is stored. On the third Stalled event Count
            // gives 2 and 3 is stored, and the category counter rises the same way.
            _countById[detector.id] = Count(detector.id) + 1;
            _countByCategory[detector.category] = Count(detector.category) + 1;
            var data = new InfractionEventData(detector.id, detector.category, detector.EventCount, detector.locutionKey, Time.time);
            Debug.Log(ServiceName + ": " + data);
            // Subscribers run after both counters are updated, so a Count inside a callback
            // already includes this infraction.
            _onInfraction?.Invoke(data);
        }

        public int Count(Category category)
        {
            int count;
            return _countByCategory.TryGetValue(category, out count) ? count : 0;
        }

        public int Count(InfractionId id)
        {
            int count;
            return _countById.TryGetValue(id, out count) ? count : 0;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            _onInfraction += callback;
        }

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            _onInfraction -= callback;
        }

        public void SetDisplayInfractions(bool display)
        {
            _displayInfractions = display;
        }

        public bool GetDisplayInfractions()
        {
            return _displayInfractions;
        }

        /// <summary>
        /// Logs the counts of the exercise: by id, then by category.
        /// </summary>
        public void OnExerciseEndInScene()
        {
            // Dictionary order is not specified, so entries may appear in any order, for example
            // "Stalled=2; Security=2".
            Debug.Log(ServiceName + " counts: " + string.Join(", ", _countById.Select(p => p.Key + "=" + p.Value))
                      + "; " + string.Join(", ", _countByCategory.Select(p => p.Key + "=" + p.Value)));
            // Detectors stay alive and hooked until FinalizeInScene, so events raised after this
            // point still change the counters.
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            foreach (var detector in _detectors)
            {
                // The handler is detached before Dispose, so nothing a detector raises while being
                // disposed is counted.
                detector.OnInfraction -= OnInfraction;
                detector.Dispose();
            }
            // With the list emptied, a later InitializeInScene builds a new set of detectors.
            _detectors.Clear();
        }
    }
}
