using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// A trigger volume: "OnEnter" and "OnExit" run when the user vehicle enters or leaves it,
    /// once a pass however many colliders of its body (its rigidbody) go through.
    /// </summary>
    public class SmartTrigger : SmartObject
    {
        public event Action<SmartTrigger> NavigationSystemGoalTriggerEnter;

        private readonly Dictionary<Object, int> _collidersInside = new Dictionary<Object, int>();

        public void Awake()
        {
            ParentObject = gameObject;
        }

        /// <summary>
        /// The halo is a child object the size of the trigger, shown only when visible.
        /// </summary>
        public void SetHalo(string haloType, Vector3 size, Vector3 offset, bool visible)
        {
            var halo = new GameObject("Halo_" + haloType);
            halo.transform.SetParent(transform, false);
            halo.transform.localPosition = offset;
            halo.transform.localScale = size;
            halo.SetActive(visible);
        }

        public void OnTriggerEnter(Collider other)
        {
            Object body = BodyOf(other);
            _collidersInside.TryGetValue(body, out int inside);
            _collidersInside[body] = inside + 1;
            if (inside == 0)
            {
                NavigationSystemGoalTriggerEnter?.Invoke(this);
                Execute("OnEnter");
            }
        }

        public void OnTriggerExit(Collider other)
        {
            Object body = BodyOf(other);
            if (!_collidersInside.TryGetValue(body, out int inside))
            {
                return;
            }
            if (inside > 1)
            {
                _collidersInside[body] = inside - 1;
                return;
            }
            _collidersInside.Remove(body);
            Execute("OnExit");
        }

        /// <summary>
        /// A disabled trigger is told of no exit, so it forgets what is inside; enabled again, it
        /// is told of each collider inside anew.
        /// </summary>
        public void OnDisable()
        {
            _collidersInside.Clear();
        }

        private static Object BodyOf(Collider collider)
        {
            return collider.attachedRigidbody != null ? (Object)collider.attachedRigidbody : collider;
        }
    }
}
