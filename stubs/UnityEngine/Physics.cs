// Stand-in for UnityEngine: the physics step's triggers; a trigger collider that starts or stops overlapping another collider sends OnTriggerEnter or OnTriggerExit to both objects' behaviours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        public static bool queriesHitTriggers { get; set; } = true;

        private static HashSet<(Collider, Collider)> s_Overlapping = new HashSet<(Collider, Collider)>();

        internal static void Simulate()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            if (!colliders.Any(c => c.isTrigger))
            {
                s_Overlapping.Clear();
                return;
            }
            var overlapping = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c != trigger && c.bounds.Intersects(trigger.bounds) && !Resting(c, trigger)))
                {
                    overlapping.Add((trigger, other));
                    if (!s_Overlapping.Contains((trigger, other)))
                    {
                        Send(trigger, "OnTriggerEnter", other);
                        Send(other, "OnTriggerEnter", trigger);
                    }
                }
            }
            foreach (var (trigger, other) in s_Overlapping.Where(pair => !overlapping.Contains(pair)))
            {
                Send(trigger, "OnTriggerExit", other);
                Send(other, "OnTriggerExit", trigger);
            }
            s_Overlapping = overlapping;
        }

        /// <summary>
        /// A static collider and a trigger with no rigidbody between them never meet, as in the engine.
        /// </summary>
        private static bool Resting(Collider a, Collider b)
        {
            return (a.gameObject.isStatic || b.gameObject.isStatic) && a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null;
        }

        private static void Send(Collider target, string message, Collider other)
        {
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in target.GetComponents<MonoBehaviour>())
            {
                var method = Lifecycle.FindMethod(behaviour.GetType(), message, 1);
                if (method != null && behaviour.enabled)
                {
                    Lifecycle.Invoke(behaviour, method, new object[] { other });
                }
            }
        }
    }
}
