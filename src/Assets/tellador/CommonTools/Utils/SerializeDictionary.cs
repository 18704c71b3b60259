/*
 * A Dictionary subclass marked Serializable, constructed either with the default key comparer or
 * with a given one.
 */
using System;
using System.Collections.Generic;

namespace Assets.tellador.CommonTools.Utils
{
    /// <summary>
    /// A dictionary an asset keeps.
    /// </summary>
    [Serializable]
    public class SerializeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializeDictionary()
        {
        }

        public SerializeDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }
    }
}
