using UnityEngine;

public static class TransformUtils
{
    /// <summary>
    /// Parents the child and places it at the parent's origin, with no rotation.
    /// </summary>
    public static void AddChildAndResetItsLocalPositionAndRotation(this Transform parent, Transform child)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// The first descendant with that name, or null.
    /// </summary>
    public static Transform FindChildByName(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            Transform found = child.name == name ? child : FindChildByName(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// The colliders of the transform and its children that are not triggers.
    /// </summary>
    public static Collider[] GetSolidColliders(this Transform transform)
    {
        return System.Array.FindAll(transform.GetComponentsInChildren<Collider>(), c => !c.isTrigger);
    }

    /// <summary>
    /// Puts the transform at its parent's origin, with no rotation and unit scale.
    /// </summary>
    public static void ResetLocalTransform(Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
