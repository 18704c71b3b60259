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
    /// Puts the transform at its parent's origin, with no rotation and unit scale.
    /// </summary>
    public static void ResetLocalTransform(Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
