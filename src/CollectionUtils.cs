using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers over collections.
/// </summary>
public static class CollectionUtils
{
    /// <summary>
    /// Removes the null entries, honouring UnityEngine.Object's destroyed state.
    /// </summary>
    public static void RemoveAllNulls<T>(List<T> list)
    {
        list.RemoveAll(item => ObjectUtil.IsNull(item));
    }

    /// <summary>
    /// Sets every key of the dictionary to the value.
    /// </summary>
    public static void SetValueToAll<TKey, TValue>(Dictionary<TKey, TValue> dictionary, TValue value)
    {
        foreach (var key in dictionary.Keys.ToList())
        {
            dictionary[key] = value;
        }
    }
}
