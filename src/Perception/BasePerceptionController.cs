/*
 * MonoBehaviour base whose OnTunnel does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace Perception
{
    public abstract class BasePerceptionController : MonoBehaviour
    {
        public virtual void OnTunnel(bool forceOut = false)
        {
        }
    }
}
