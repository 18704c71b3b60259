// Stand-in for UnityEngine: trigger messages, OnTriggerEnter/OnTriggerExit sent once a physics step to the scripts of a trigger collider and of each collider its bounds start or stop touching.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class TriggerMessages
    {
        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders)
                {
                    if (other.gameObject != trigger.gameObject && trigger.bounds.Intersects(other.bounds))
                    {
                        touching.Add((trigger, other));
                    }
                }
            }
            foreach (var pair in touching.Except(s_Touching).ToList())
            {
                Send(pair.Item1, "OnTriggerEnter", pair.Item2);
                Send(pair.Item2, "OnTriggerEnter", pair.Item1);
            }
            foreach (var pair in s_Touching.Except(touching).Where(p => p.Item1 && p.Item2).ToList())
            {
                Send(pair.Item1, "OnTriggerExit", pair.Item2);
                Send(pair.Item2, "OnTriggerExit", pair.Item1);
            }
            s_Touching = touching;
        }

        private static void Send(Collider target, string message, Collider other)
        {
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Collider) }, null);
                method?.Invoke(behaviour, new object[] { other });
            }
        }
    }
}
