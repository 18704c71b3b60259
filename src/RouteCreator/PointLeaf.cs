using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A leaf on a point of the route itself rather than of a lane.
    /// </summary>
    public class PointLeaf : Leaf
    {
        private RoutePoint _point;

        public void SetPointInfo(RoutePoint point)
        {
            _point = point;
        }

        protected internal override void Expand(ExpandStream expandStream)
        {
            base.Expand(new ExpandStream(-1, expandStream.PointId));
            Place(_point.position, Quaternion.identity);
        }
    }
}
