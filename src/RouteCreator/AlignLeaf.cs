using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A leaf turned along its lane, towards the lane's next point.
    /// </summary>
    public class AlignLeaf : Leaf
    {
        protected override Quaternion Rotation(TSPoints[] points, int pointId)
        {
            var next = pointId + 1 < points.Length ? points[pointId + 1].point : points[pointId].point;
            var from = pointId + 1 < points.Length ? points[pointId].point : points[pointId > 0 ? pointId - 1 : 0].point;
            return next == from ? Quaternion.identity : Quaternion.LookRotation(next - from);
        }
    }
}
