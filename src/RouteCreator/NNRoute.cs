/*
 * Measures how far a position lies from a route's polyline, one segment at a time.
 */
namespace RouteCreator
{
    /// <summary>
    /// The nearest point of a route's polyline to a position, and its distance.
    /// </summary>
    public class NNRoute
    {
        private readonly Route route;

        public float Distance { get; private set; }

        public NNRoute(Route route)
        {
            this.route = route;
        }

        public void FindNearest(UnityEngine.Vector3 position)
        {
            Distance = float.MaxValue;
            for (int i = 0; i < route.Count; i++)
            {
                var from = route[i].position;
                // The last point has no next point, so its segment is zero and only the point
                // itself counts. An empty route leaves Distance at float.MaxValue.
                var segment = (i + 1 < route.Count ? route[i + 1].position : from) - from;
                // Example: from (0,0,0), next (10,0,0), position (4,3,0) gives t = 0.4, nearest
                // point (4,0,0) and distance 3.
                float t = segment.sqrMagnitude > 0 ? UnityEngine.Mathf.Clamp01(UnityEngine.Vector3.Dot(position - from, segment) / segment.sqrMagnitude) : 0;
                Distance = UnityEngine.Mathf.Min(Distance, UnityEngine.Vector3.Distance(position, from + segment * t));
            }
        }
    }
}
