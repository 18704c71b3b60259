using System.Collections.Generic;
using System.Linq;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The pivots the cameras can take, local or received, and the one of each type in use.
    /// </summary>
    public class PivotHandler
    {
        private readonly Dictionary<PIVOT_SOURCE, List<Pivot>> _pivots = new Dictionary<PIVOT_SOURCE, List<Pivot>>
        {
            { PIVOT_SOURCE.LOCAL, new List<Pivot>() },
            { PIVOT_SOURCE.REMOTE, new List<Pivot>() }
        };

        private readonly Dictionary<(PIVOT_SOURCE, PIVOT_TYPE), int> _current = new Dictionary<(PIVOT_SOURCE, PIVOT_TYPE), int>();

        public void AddPivot(Pivot pivot, bool remote)
        {
            var pivots = _pivots[remote ? PIVOT_SOURCE.REMOTE : PIVOT_SOURCE.LOCAL];
            if (!pivots.Contains(pivot))
            {
                pivots.Add(pivot);
            }
        }

        public Pivot FirstPivot(PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            _current[(source, type)] = 0;
            return Of(source, type).FirstOrDefault();
        }

        /// <summary>
        /// The pivot after the one in use, back to the first after the last; null when there is none.
        /// </summary>
        public void NextPivot(PIVOT_SOURCE source, PIVOT_TYPE type, APPLY_ON_CAMERA applyOn, out List<Pivot> pivots)
        {
            var ofType = Of(source, type);
            int index = _current.TryGetValue((source, type), out int current) && ofType.Count > 0 ? (current + 1) % ofType.Count : 0;
            _current[(source, type)] = index;
            pivots = new List<Pivot> { ofType.Count > 0 ? ofType[index] : null };
        }

        public Pivot GetPivotInPosition(int position, PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            var ofType = Of(source, type);
            return position < ofType.Count ? ofType[position] : null;
        }

        private List<Pivot> Of(PIVOT_SOURCE source, PIVOT_TYPE type)
        {
            _pivots[source].RemoveAll(p => p == null);
            return _pivots[source].Where(p => p.IsPivotTypeActive(type)).ToList();
        }
    }
}
