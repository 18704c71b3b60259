/*
 * An empty abstract base that gives culling behaviours a common type.
 */
using UnityEngine;

namespace Core.CullingSystem.Behaviours
{
    public abstract class BaseCullingBehaviour : MonoBehaviour
    {
    }
}
