/*
 * Wraps one ceiling sensor and exposes its change event, its IsIn state as IsRoofed, and its
 * enabled flag. Init must run first, because only sensors added there are ticked in Update.
 */
using System;
using System.Collections.Generic;
using Perception.Sensor;
using UnityEngine;

namespace Perception
{
    public class CameraPerceptionController : BasePerceptionController, ICameraPerceptionController
    {
        /// <summary>
        /// Must be assigned in the inspector; every member here uses it directly.
        /// </summary>
        [SerializeField] private CeilingSensor ceilingSensor;
        List<SensorBase> sensors = new List<SensorBase>();

        /// <summary>
        /// Subscriptions go straight to the sensor's own event; this class keeps no handler list.
        /// </summary>
        public event Action<bool> OnCeilingChanged
        {
            add { ceilingSensor.onCeilingChanged += value; }
            remove { ceilingSensor.onCeilingChanged -= value; }
        }

        public void Init()
        {
            ceilingSensor.Init(gameObject, new Vector3(0, 0, 0));
            // Calling Init twice adds the sensor twice, so it would update twice per frame.
            sensors.Add(ceilingSensor);
        }

        private void Update()
        {
            foreach (var sensor in sensors)
            {
                sensor.Update();
            }
        }

        public bool IsRoofed
        {
            get { return ceilingSensor.IsIn; }
        }

        public bool IsCeilingSensorEnabled
        {
            get { return ceilingSensor.enabled; }
            set { ceilingSensor.enabled = value; }
        }
    }
}
