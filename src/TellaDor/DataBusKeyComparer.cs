/*
 * Makes DataBusKeys equal when their key strings match, so separate instances built from one
 * string act as the same dictionary key.
 */
using System.Collections.Generic;

namespace TellaDor
{
    public class DataBusKeyComparer : IEqualityComparer<DataBusKey>
    {
        public bool Equals(DataBusKey x, DataBusKey y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && x.key == y.key);
        }

        public int GetHashCode(DataBusKey obj)
        {
            return obj.key.GetHashCode();
        }
    }
}
