using UnityEngine;

public static class MultiTagUtils
{
    public static bool HasTag(GameObject gameObject, string tag)
    {
        MultiTag multiTag = gameObject.GetComponent<MultiTag>();
        return multiTag != null && multiTag.ContainsTag(tag);
    }
}
