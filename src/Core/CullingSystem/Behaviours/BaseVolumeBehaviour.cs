/*
 * An empty abstract base that gives volume behaviours a common type.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public abstract class BaseVolumeBehaviour : MonoBehaviour
    {
    }
}
