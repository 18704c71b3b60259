using System.Collections.Generic;

public static class CollectionUtils
{
    /// <summary>
    /// Removes the null entries, honouring UnityEngine.Object's destroyed state.
    /// </summary>
    public static void RemoveAllNulls<T>(List<T> list)
    {
        list.RemoveAll(item => ObjectUtil.IsNull(item));
    }
}
