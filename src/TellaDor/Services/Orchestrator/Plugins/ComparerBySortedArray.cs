using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins
{
    /// <summary>
    /// Orders items by their position in a reference list; items not in it go last.
    /// </summary>
    public class ComparerBySortedArray<T> : IComparer<T>
    {
        private readonly IList<T> _sorted;

        public ComparerBySortedArray(IList<T> sorted)
        {
            _sorted = sorted;
        }

        public int Compare(T x, T y)
        {
            return Position(x).CompareTo(Position(y));
        }

        private int Position(T item)
        {
            int index = _sorted.IndexOf(item);
            return index < 0 ? int.MaxValue : index;
        }
    }
}
