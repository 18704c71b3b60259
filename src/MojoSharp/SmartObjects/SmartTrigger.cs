using System;
using UnityEngine;

namespace MojoSharp.SmartObjects
{
    /// <summary>
    /// A trigger volume: "OnEnter" and "OnExit" run when the user vehicle enters or leaves it.
    /// </summary>
    public class SmartTrigger : SmartObject
    {
        public event Action<SmartTrigger> NavigationSystemGoalTriggerEnter;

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
            NavigationSystemGoalTriggerEnter?.Invoke(this);
            Execute("OnEnter");
        }

        public void OnTriggerExit(Collider other)
        {
            Execute("OnExit");
        }
    }
}
