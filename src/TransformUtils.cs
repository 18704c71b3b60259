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
}
