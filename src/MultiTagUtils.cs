/*
 * Extension telling whether a GameObject's MultiTag contains a tag; false without the component.
 */
using UnityEngine;

public static class MultiTagUtils
{
    public static bool HasTag(this GameObject gameObject, string tag)
    {
        MultiTag multiTag = gameObject.GetComponent<MultiTag>();
        return multiTag != null && multiTag.ContainsTag(tag);
    }
}
