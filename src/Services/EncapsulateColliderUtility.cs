using UnityEngine;

namespace Services
{
    /// <summary>
    /// One box collider enclosing all the colliders of an object, so traffic sees the vehicle as a
    /// single body.
    /// </summary>
    public class EncapsulateColliderUtility : MonoBehaviour
    {
        public void AddChildBoundsCollider(GameObject target, bool includeInactive)
        {
            Collider[] colliders = target.GetComponentsInChildren<Collider>(includeInactive);
            BoxCollider box = gameObject.GetComponent<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
            if (colliders.Length == 0)
            {
                return;
            }
            Bounds bounds = colliders[0].bounds;
            foreach (Collider collider in colliders)
            {
                bounds.Encapsulate(collider.bounds);
            }
            box.center = transform.InverseTransformPoint(bounds.center);
            box.size = bounds.size;
        }
    }
}
