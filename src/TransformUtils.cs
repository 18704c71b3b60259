using UnityEngine;

public static class TransformUtils
{
    public static void AddChildAndResetItsLocalPositionAndRotation(Transform parent, Transform child)
    {
        child.SetParent(parent);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }
}
