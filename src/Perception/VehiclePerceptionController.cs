using System;
using System.Collections.Generic;
using System.Linq;
using Perception.Sensor;
using UnityEngine;

namespace Perception
{
    /// <summary>
    /// What the vehicle senses: a ceiling over its roof, and the cones ("Cone" tag) its body touches,
    /// told once as each one is touched.
    /// </summary>
    public class VehiclePerceptionController : BasePerceptionController, IVehiclePerceptionController
    {
        public const string ConeTag = "Cone";

        [SerializeField] private CeilingSensor ceilingSensor;

        private readonly HashSet<Collider> _touchedCones = new HashSet<Collider>();

        public event Action OnConeCollision;

        public event Action<bool> OnCeilingChanged
        {
            add { ceilingSensor.onCeilingChanged += value; }
            remove { ceilingSensor.onCeilingChanged -= value; }
        }

        public bool IsRoofed => ceilingSensor.IsIn;

        private void Awake()
        {
            ceilingSensor.Init(gameObject, Vector3.up);
        }

        private void Update()
        {
            ceilingSensor.Update();
            var body = transform.GetSolidColliders();
            var touched = FindObjectsOfType<Collider>().Where(c => c.enabled && c.CompareTag(ConeTag) && body.Any(b => b.bounds.Intersects(c.bounds))).ToList();
            if (touched.Any(c => !_touchedCones.Contains(c)))
            {
                OnConeCollision?.Invoke();
            }
            _touchedCones.Clear();
            _touchedCones.UnionWith(touched);
        }
    }
}
