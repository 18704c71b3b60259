// Stand-in for UnityEngine: the physics step's triggers; a trigger collider that starts to overlap another collider sends OnTriggerEnter to both objects' behaviours.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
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
                foreach (var other in colliders.Where(c => c != trigger && c.bounds.Intersects(trigger.bounds)))
                {
                    overlapping.Add((trigger, other));
                    if (!s_Overlapping.Contains((trigger, other)))
                    {
                        SendTriggerEnter(trigger, other);
                        SendTriggerEnter(other, trigger);
                    }
                }
            }
            s_Overlapping = overlapping;
        }

        private static void SendTriggerEnter(Collider target, Collider other)
        {
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in target.GetComponents<MonoBehaviour>())
            {
                var method = Lifecycle.FindMethod(behaviour.GetType(), "OnTriggerEnter", 1);
                if (method != null && behaviour.enabled)
                {
                    Lifecycle.Invoke(behaviour, method, new object[] { other });
                }
            }
        }
    }
}
