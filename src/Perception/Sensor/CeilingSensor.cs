/*
 * Polled through Update: it scans every enabled collider in the scene outside the owner's root
 * hierarchy and checks whether its world bounds lie over the owner's offset point. IsIn and
 * onCeilingChanged change only when that answer flips. Until Init runs, Update does nothing.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Perception.Sensor
{
    /// <summary>
    /// Inside while a collider of another object lies straight above the sensor within the
    /// distance; tells each change.
    /// </summary>
    [Serializable]
    public class CeilingSensor : SensorBase
    {
        public float distance = 20f;

        public event Action<bool> onCeilingChanged;

        private GameObject _owner;
        private Vector3 _offset;

        public bool IsIn { get; private set; }

        public void Init(GameObject owner, Vector3 offset)
        {
            _owner = owner;
            _offset = offset;
        }

        public override void Update()
        {
            if (!enabled || _owner == null)
            {
                return;
            }
            Vector3 point = _owner.transform.position + _offset;
            Transform root = _owner.transform.root;
            bool isIn = UnityEngine.Object.FindObjectsOfType<Collider>().Any(c => c.enabled && c.transform.root != root && IsAbove(c.bounds, point));
            if (isIn != IsIn)
            {
                IsIn = isIn;
                onCeilingChanged?.Invoke(isIn);
            }
        }

        private bool IsAbove(Bounds bounds, Vector3 point)
        {
            // The point must fall within the bounds' x–z extent, and the bottom must be strictly
            // higher and at most distance above it: point y 1, bottom 15, distance 20 gives 14 ≤
            // 20, so inside.
            return point.x >= bounds.min.x && point.x <= bounds.max.x && point.z >= bounds.min.z && point.z <= bounds.max.z
                && bounds.min.y > point.y && bounds.min.y - point.y <= distance;
        }
    }
}
