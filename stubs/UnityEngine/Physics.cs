// Stand-in for UnityEngine: the physics step's contacts; a trigger collider that starts or stops overlapping another collider sends OnTriggerEnter or OnTriggerExit, and two solid colliders of different rigidbodies that start overlapping send OnCollisionEnter, to both objects' behaviours and those of their rigidbodies; a mesh collider touches only where its mesh's triangles are (with no mesh, nothing).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Physics
    {
        public static bool queriesHitTriggers { get; set; } = true;

        private static HashSet<(Collider, Collider)> s_Overlapping = new HashSet<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        internal static void Simulate()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !(c is MeshCollider mesh && mesh.sharedMesh == null)).ToList();
            Triggers(colliders);
            Collisions(colliders.Where(c => !c.isTrigger).ToList());
        }

        private static void Triggers(List<Collider> colliders)
        {
            if (!colliders.Any(c => c.isTrigger))
            {
                s_Overlapping.Clear();
                return;
            }
            var overlapping = new HashSet<(Collider, Collider)>();
            foreach (var trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (var other in colliders.Where(c => c != trigger && Meet(c, trigger) && !Resting(c, trigger)))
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
        /// Two colliders meet where each touches the other's box (a box collider's turned with it, a
        /// mesh collider only where its mesh is).
        /// </summary>
        private static bool Meet(Collider a, Collider b) => a.Touches(b) && b.Touches(a);

        /// <summary>
        /// A static collider and a trigger with no rigidbody between them never meet, as in the engine.
        /// </summary>
        private static bool Resting(Collider a, Collider b)
        {
            return (a.gameObject.isStatic || b.gameObject.isStatic) && a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null;
        }

        private static void Collisions(List<Collider> solids)
        {
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < solids.Count; i++)
            {
                for (int j = i + 1; j < solids.Count; j++)
                {
                    Collider a = solids[i], b = solids[j];
                    Rigidbody bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !Meet(a, b))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!s_Touching.Contains((a, b)))
                    {
                        Send(a, "OnCollisionEnter", new Collision(b));
                        Send(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            }
            s_Touching = touching;
        }

        private static void Send(Collider target, string message, object other)
        {
            if (target == null || !target.gameObject.activeInHierarchy)
            {
                return;
            }
            var behaviours = target.GetComponents<MonoBehaviour>().AsEnumerable();
            if (target.attachedRigidbody != null && target.attachedRigidbody.gameObject != target.gameObject)
            {
                behaviours = behaviours.Concat(target.attachedRigidbody.GetComponents<MonoBehaviour>());
            }
            foreach (var behaviour in behaviours.ToList())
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
