/*
 * Counts and reports damaged-load infractions. Construct subscribes HandleOnCargoBroken to the
 * cargo plugin's OnCargoBroken event, and each broken cargo holds _isInfringing true for one
 * second. Update feeds that flag every frame into a FilteredSignalEdge whose OnHigh calls
 * FireInfractionEvent, which bumps the counter for the current id. IsInfringing reports the
 * filter's raw signal, and EventCount reports the counter for the current id. Init creates the
 * filter, so it must run before Update.
 */
using System.Collections;
using System.Collections.Generic;
using VehicleDynamics;
using UnityEngine;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Services.Algoryx;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class AlgoryxCargoBrokenInfraction : InfractionMonobehaviour
    {
        [System.Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public InfractionId InfractionId;
        }
        /// <summary>
        /// One counter per infraction id, filled in Init and cleared and nulled in Dispose.
        /// </summary>
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();
        public List<TagInfractionId> TagsToCheck;
        public float TimeToLowColdDownTime;
        public float TimeToHigh;

        private bool _isInfringing;
        private bool _infractionSent;
        private FilteredSignalEdge flankedCollisionSignalEdge;
        private ICargoCollisionPlugin _cargoCollisionPlugin;

        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null && flankedCollisionSignalEdge.RawSignal;
        }

        public override int EventCount
        {
            get
            {
                // Returns 0 before Init has filled the dictionary; otherwise it returns the count
                // for the last id set.
                if (_countDictionary.Count != 0)
                    return _countDictionary[id];
                else
                    return 0;
            }
        }

        [Inject]
        void Construct(IAlgoryxCollisionsService collisionsService)
        {
            _cargoCollisionPlugin = collisionsService.GetPlugin<ICargoCollisionPlugin>();
            _cargoCollisionPlugin.OnCargoBroken += HandleOnCargoBroken;
        }

        public override void Init()
        {
            // Dictionary.Add throws on an existing key, so Init may run only once per instance.
            // Ids from TagsToCheck that are already present are skipped, so duplicates in the list
            // are harmless.
            _countDictionary.Add(InfractionId.DamagedLoad, 0);
            foreach (TagInfractionId tagInfraction in TagsToCheck)
            {
                if(!_countDictionary.ContainsKey(tagInfraction.InfractionId))
                    _countDictionary.Add(tagInfraction.InfractionId, 0);
            }

            flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
            // Starts the filter from a low signal before the handler is attached.
            flankedCollisionSignalEdge.Update(false);
            flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
            _initialized = true;
        }

        void OnCollisionSignalEdgeDetected()
        {
            FireInfractionEvent();
        }


        private void HandleOnCargoBroken(GameObject cargo)
        {
            id = InfractionId.DamagedLoad;
            // Breaks that arrive while the one-second window is open only set id again and do not
            // extend the window.
            if (!_infractionSent)
            {
                _infractionSent = true;
                _isInfringing = true;
                StartCoroutine(SetInfractionToFalse());
            }
        }

        IEnumerator SetInfractionToFalse()
        {
            yield return new WaitForSeconds(1f);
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
            flankedCollisionSignalEdge.Update(_isInfringing);
        }

        void OnEnable()
        {
            // Init attaches the handler itself, so re-attaching is limited to enables after Init,
            // keeping one subscription per disable/enable pair.
            if(_initialized)
                flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
        }

        void OnDisable()
        {
            flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
        }

        protected override void FireInfractionEvent()
        {
            // Only ids registered in Init are counted; the base event fires for any id.
            if (_countDictionary.ContainsKey(id))
                _countDictionary[id]++;
            base.FireInfractionEvent();
        }

        public override void Dispose()
        {
            // After this the dictionary is null, so EventCount can no longer be read.
            _countDictionary.Clear();
            _countDictionary = null;
            if (_initialized)
            {
                _cargoCollisionPlugin.OnCargoBroken -= HandleOnCargoBroken;
            }
            base.Dispose();
        }
    }
}
